/*
 * Exercises UserManager against its own user database: session numbering per day, login, password
 * change and reset, deletion, and the cap on registered users. Each new UserManager re-reads the
 * database file, which shows that every change was saved.
 */
using System;
using System.IO;
using App200.Core;
using Common.Services;
using Common.Services.Exceptions;
using Xunit;

namespace App200.Tests
{
    /// <summary>
    /// Session numbering and user accounts, then the user limit.
    /// </summary>
    [Collection("Meter")]
    public class UserTests
    {
        private readonly MeterFixture fixture;

        public UserTests(MeterFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new instance for each test, so each test gets its own database file
            // and starts with no registered users.
            GlobalData.UserDBFile = Path.Combine(fixture.Folder, Guid.NewGuid() + ".xml");
        }

        [Fact]
        public void NextSessionOfTheDayFollowsTodaysSessionsOnly()
        {
            this.fixture.NewUser();
            using (var users = new UserManager())
            {
                // Yesterday's session does not count, so today's numbering starts at 1.
                users.AddSessionToDataRegistry(new AppSession(DateTime.Now.AddDays(-1), 5, "pH", "old.txt", "Live", ""));
                Assert.Equal(1, users.RetrieveNextSessionInfoToday().SessionId);

                users.AddSessionToDataRegistry(new AppSession(DateTime.Now, 1, "pH", "one.txt", "Live", ""));
                users.AddSessionToDataRegistry(new AppSession(DateTime.Now, 2, "mV", "two.txt", "Saved", ""));
                var next = users.RetrieveNextSessionInfoToday();

                // After today's sessions 1 and 2, the next id is 3.
                Assert.Equal(3, next.SessionId);
                Assert.Equal(DateTime.Today, next.DateTime.Date);
            }
        }

        [Fact]
        public void UserAccountsLogInChangeResetAndDelete()
        {
            using (var users = new UserManager())
            {
                Assert.True(users.AuthenticateUser("Admin", "admin").IsAdminUser);
                // An unknown name registers a new account and logs it in.
                var alice = users.AuthenticateUser("alice1", "secret");
                Assert.True(alice.IsNewUser);
                Assert.False(alice.IsAdminUser);
                users.AuthenticateUser("bobby1", "secret");
                // A known name with another password is refused with LoginException.
                Assert.Equal("Invalid user password.", Assert.Throws<LoginException>(() => users.AuthenticateUser("alice1", "wrong1")).Message);

                users.ChangeUserPassword("alice1", "secret", "newpw1");
                // Changing the password clears the new-user flag.
                Assert.False(users.AuthenticateUser("alice1", "newpw1").IsNewUser);
                Assert.Equal("Invalid old password.", Assert.Throws<Exception>(() => users.ChangeUserPassword("alice1", "secret", "other1")).Message);
                users.ResetUserPassword(new[] { "alice1" });
            }

            using (var users = new UserManager())
            {
                // After a reset the account takes the fixed password used here, and the previous
                // one fails.
                Assert.Equal("alice1", users.AuthenticateUser("alice1", "reset1").UserName);
                Assert.Throws<LoginException>(() => users.AuthenticateUser("alice1", "newpw1"));
                // The admin account is not listed.
                Assert.Equal(new[] { "alice1", "bobby1" }, users.GetUserList());
                users.DeleteUser(new[] { "bobby1" });
            }

            using (var users = new UserManager())
            {
                Assert.Equal(new[] { "alice1" }, users.GetUserList());
                // A deleted name is free again and registers as new.
                Assert.True(users.AuthenticateUser("bobby1", "secret").IsNewUser);
            }
        }

        [Fact]
        public void UserManagerRegistersTenUsersBesideTheAdminAndRefusesMore()
        {
            using (var users = new UserManager())
            {
                for (var i = 0; i < 10; i++)
                {
                    Assert.True(users.AuthenticateUser("user" + i + "x", "secret").IsNewUser);
                }

                // The admin does not count toward the limit of ten; an eleventh name is refused
                // and not added.
                Assert.Equal("No.of users exceeded.", Assert.Throws<LoginException>(() => users.AuthenticateUser("toomany", "secret")).Message);
                Assert.Equal(10, users.GetUserList().Count);
            }
        }
    }
}
