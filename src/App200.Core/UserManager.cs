/*
 * Keeps the user accounts and the session registry in two XML files, loaded into AppDB datasets.
 * The constructor loads the user table and creates an Admin account on first run. The registry is
 * reloaded from disk before each registry operation and saved after each change, so several
 * instances see each other's writes. Authentication also registers unknown users while there is
 * room, and turns an emptied password into the password supplied at the next login.
 */
using Common.Services;
using Common.Services.Exceptions;
using Common.Services.Schemas;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace App200.Core
{
    public class UserManager : IDisposable
    {
        AppDB userDB;
        AppDB dataRegistryDB;

        public UserManager()
        {
            this.LoadUserDB();
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a quoted DataTable.Select filter
        /// literal; null becomes an empty string.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        private AppDB.UserDetailsRow GetUserDetails(string userName)
        {
            AppDB.UserDetailsRow[] foundRows;
            foundRows = (AppDB.UserDetailsRow[])this.userDB.UserDetails.Select(String.Format("UserName = '{0}'", EscapeFilterValue(userName)));
            // A row is returned only when exactly one user matches; zero matches or duplicates
            // both give null.
            if (foundRows.Length == 1)
            {
                return foundRows[0];
            }
            else
            {
                return null;
            }
        }

        private void AddUser(String userName, String password, bool isAdmin)
        {
            this.userDB.UserDetails.AddUserDetailsRow(Guid.NewGuid().ToString(), userName, password, isAdmin);
            this.SaveUserDB();
        }

        private void SaveUserDB()
        {
            this.userDB.WriteXml(GlobalData.UserDBFile, XmlWriteMode.IgnoreSchema);
        }

        private void SaveDataRegistry()
        {
            this.dataRegistryDB.WriteXml(GlobalData.DataRegistryFile, XmlWriteMode.IgnoreSchema);
        }

        private void LoadDataRegistry()
        {
            this.dataRegistryDB = new AppDB();
            if (File.Exists(GlobalData.DataRegistryFile))
            {
                this.dataRegistryDB.ReadXml(GlobalData.DataRegistryFile);
            }
        }

        /// <summary>
        /// Without an existing file, the table starts with the Admin account, whose password is the
        /// default admin password stored as Utility.Encrypt's output.
        /// </summary>
        private void LoadUserDB()
        {
            this.userDB = new AppDB();
            if (File.Exists(GlobalData.UserDBFile))
            {
                this.userDB.ReadXml(GlobalData.UserDBFile);
                return;
            }

            // Add admin user details.
            this.AddUser("Admin", Utility.Encrypt(GlobalData.DefaultAdminPassword, true), true);
            this.SaveUserDB();
        }

        /// <summary>
        /// Proposes the next session number for today. It scans the registry for rows dated the
        /// same day as a new AppSession and keeps one more than the highest SessionId found.
        /// Example: starting from 0 with today's ids 1 and 3, it gives 2 after the first row and 4
        /// after the second; order does not matter, because a lower id no longer passes the &gt;=
        /// test.
        /// </summary>
        public AppSession RetrieveNextSessionInfoToday()
        {
            this.LoadDataRegistry();
            var session = new AppSession();
            foreach (AppDB.DataRegistryRow row in this.dataRegistryDB.DataRegistry.Rows)
            {
                if (row.DateTime.Date == session.DateTime.Date && row.SessionId >= session.SessionId)
                {
                    session.SessionId = row.SessionId + 1;
                }
            }

            return session;
        }

        /// <summary>
        /// Reloads the registry before adding the row so that rows written by other instances are
        /// not lost on save.
        /// </summary>
        public void AddSessionToDataRegistry(AppSession sessionInfo)
        {
            this.LoadDataRegistry();

            this.dataRegistryDB.DataRegistry.AddDataRegistryRow(
            sessionInfo.DateTime,
            sessionInfo.SessionId,
            sessionInfo.MeasurementMode,
            sessionInfo.DataFile,
            sessionInfo.SystemMode,
            sessionInfo.DeviceInfo);

            this.SaveDataRegistry();
        }

        public IList<AppSession> RetrieveDataLogHistory()
        {
            this.LoadDataRegistry();
            var retValue = new List<AppSession>();
            foreach (AppDB.DataRegistryRow row in this.dataRegistryDB.DataRegistry.Rows)
            {
                retValue.Add(new AppSession(
                    row.DateTime,
                    row.SessionId,
                    row.MeasurementMode,
                    row.DataFile,
                    row.SystemMode,
                    row.DeviceInfo));
            }

            return retValue;
        }

        /// <summary>
        /// Filters by id and modes first, then removes only the rows whose DateTime matches
        /// exactly, and deletes the session's data file for each one removed.
        /// </summary>
        public void RemoveSession(AppSession sessionInfo)
        {
            this.LoadDataRegistry();
            AppDB.DataRegistryRow[] foundRows;
            foundRows = (AppDB.DataRegistryRow[])this.dataRegistryDB.DataRegistry.Select(String.Format(
                "SessionId = {0} and MeasurementMode = '{1}' and SystemMode = '{2}'", 
                sessionInfo.SessionId, 
                EscapeFilterValue(sessionInfo.MeasurementMode), 
                EscapeFilterValue(sessionInfo.SystemMode)));
            if (foundRows.Length > 0)
            {
                foreach (AppDB.DataRegistryRow row in foundRows)
                {
                    if (row.DateTime == sessionInfo.DateTime)
                    {
                        this.dataRegistryDB.DataRegistry.RemoveDataRegistryRow(row);
                        File.Delete(Path.Combine(GlobalData.UserDataFolder, sessionInfo.DataFile));
                    }
                }
            }

            this.SaveDataRegistry();
        }

        /// <summary>
        /// Compares Utility.Encrypt output, never the plain password. A wrong password throws
        /// LoginException.
        /// </summary>
        public UserInfo AuthenticateUser(String userName, String password)
        {
            AppDB.UserDetailsRow foundRow;
            String encrpPassword;

            foundRow = this.GetUserDetails(userName);
            encrpPassword = Utility.Encrypt(password, true);

            if (foundRow != null)
            {
                // An empty stored password, as set by ResetUserPassword, is replaced by the
                // password supplied now, so that login always succeeds and sets the new password.
                if (foundRow.Password.Equals(string.Empty))
                {
                    foundRow.Password = encrpPassword;
                    this.SaveUserDB();
                }

                if (foundRow.Password.Equals(encrpPassword))
                {
                    return new UserInfo
                    {
                        UserId = foundRow.UserId,
                        UserName = foundRow.UserName,
                        IsAdminUser = foundRow.IsAdmin
                    };
                }
                else
                {
                    throw new LoginException("Invalid user password.");
                }
            }
            else
            {
                // New names are added as non-admin users while the table holds 10 rows or fewer,
                // Admin included. At 10 rows a new user is added, making 11, and at 11 the method
                // throws.
                if (this.userDB.UserDetails.Rows.Count <= 10)
                {
                    this.AddUser(userName, encrpPassword, false);
                    foundRow = this.GetUserDetails(userName);
                    return new UserInfo
                    {
                        UserId = foundRow.UserId,
                        UserName = foundRow.UserName,
                        IsNewUser = true,
                        IsAdminUser = foundRow.IsAdmin
                    };
                }
                else
                {
                    throw new LoginException("No.of users exceeded.");
                }
            }
        }

        public void ResetUserPassword(IList<string> users)
        {
            foreach (string item in users)
            {
                AppDB.UserDetailsRow row = this.GetUserDetails(item);
                if (row != null)
                {
                    // An empty password marks the account for reset; AuthenticateUser stores the
                    // next password given for it.
                    row.Password = "";
                }
            }

            this.SaveUserDB();
        }

        public void ChangeUserPassword(String userName, String oldPassword, String newPassword)
        {
            AppDB.UserDetailsRow foundRow;
            String encrpPassword;

            foundRow = this.GetUserDetails(userName);
            // An unknown user name is ignored without an error; only a wrong old password throws.
            if (foundRow != null)
            {
                encrpPassword = Utility.Encrypt(oldPassword, true);
                if (foundRow.Password.Equals(encrpPassword))
                {
                    foundRow.Password = Utility.Encrypt(newPassword, true);
                    this.SaveUserDB();
                }
                else
                {
                    throw new Exception("Invalid old password.");
                }
            }
        }

        public void DeleteUser(IList<string> users)
        {
            foreach (string item in users)
            {
                AppDB.UserDetailsRow row = this.GetUserDetails(item);
                if (row != null)
                {
                    this.userDB.UserDetails.Rows.Remove(row);
                }
            }

            this.SaveUserDB();
        }

        public IList<string> GetUserList()
        {
            IList<String> retValue = new List<string>();
            foreach (AppDB.UserDetailsRow row in this.userDB.UserDetails.Rows)
            {
                // Admin accounts are left out of the list.
                if (!row.IsAdmin)
                {
                    retValue.Add(row.UserName);
                }
            }

            return retValue;
        }

        public void Dispose()
        {
            if (this.userDB != null)
            {
                this.userDB.Dispose();
            }

            if (this.dataRegistryDB != null)
            {
                this.dataRegistryDB.Dispose();
            }
        }
    }
}
