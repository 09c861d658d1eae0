/*
 * Describes an application user with name, id and admin and new-user flags, plus an anonymous flag
 * that only code inside this class can set.
 */
namespace Common.Services
{
    public class UserInfo
    {
        #region Member Variables

        /// <summary>
        /// Private, with a getter-only property, so outside code cannot mark a user anonymous; only
        /// AnonymousUser sets it.
        /// </summary>
        private bool isAnonymousUser;

        #endregion


        #region Constructor & Destructor

        public UserInfo()
        {
            IsAdminUser = false;
            isAnonymousUser = false;
            IsNewUser = false;
        }

        #endregion


        #region Properties

        public string UserName;
        public string UserId;
        public bool IsAdminUser;
        public bool IsNewUser;

        public bool IsAnonymousUser
        {
            get { return isAnonymousUser; }
        }

        #endregion


        #region Static Methods

        /// <summary>
        /// Builds a new instance on each read, so two reads are different objects; test
        /// IsAnonymousUser instead of comparing references. The fixed UserId means every anonymous
        /// session maps to the same folder through GlobalData.UserDataFolder.
        /// </summary>
        public static UserInfo AnonymousUser
        {
            get
            {
                return new UserInfo
                {
                    UserName = "Anonymous User",
                    UserId = "62d7c9ec-33eb-4b35-a34c-3f0468a09c6b",
                    isAnonymousUser = true
                };
            }
        }

        #endregion
    }
}
