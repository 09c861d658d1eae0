/*
 * Two typed tables, users and session registry, live in one DataSet. Each table overrides
 * GetRowType and NewRowFromBuilder so that NewRow and Select produce its typed row class. Each Add
 * method fills a new row's ItemArray in the same order the constructor added the columns, then
 * adds the row. The row classes read their columns by name, so the column names and the positional
 * order in the Add methods must change together.
 */
using System;
using System.Data;

namespace Common.Services.Schemas
{
    /// <summary>
    /// Typed DataSet behind the user database (GlobalData.UserDBFile) and each user's data
    /// registry (GlobalData.DataRegistryFile); both are stored with WriteXml and loaded with
    /// ReadXml.
    /// </summary>
    public class AppDB : DataSet
    {
        #region Constructor

        /// <summary>
        /// DataSetName becomes the root element written by WriteXml. The tables are created and
        /// added here, so both exist, empty, before any ReadXml fills them.
        /// </summary>
        public AppDB()
        {
            this.DataSetName = "AppDB";
            this.UserDetails = new UserDetailsDataTable();
            this.DataRegistry = new DataRegistryDataTable();
            this.Tables.Add(this.UserDetails);
            this.Tables.Add(this.DataRegistry);
        }

        #endregion


        #region Properties

        public UserDetailsDataTable UserDetails { get; private set; }

        public DataRegistryDataTable DataRegistry { get; private set; }

        #endregion


        #region Tables

        /// <summary>
        /// One row a user; the password is stored encrypted, and empty after a reset.
        /// </summary>
        public class UserDetailsDataTable : DataTable
        {
            /// <summary>
            /// The order of these four columns is the order AddUserDetailsRow relies on when it
            /// sets ItemArray.
            /// </summary>
            public UserDetailsDataTable()
                : base("UserDetails")
            {
                this.Columns.Add("UserId", typeof(string));
                this.Columns.Add("UserName", typeof(string));
                this.Columns.Add("Password", typeof(string));
                this.Columns.Add("IsAdmin", typeof(bool));
            }

            /// <summary>
            /// NewRow returns a UserDetailsRow because of NewRowFromBuilder below, so the cast
            /// holds. A value that cannot be stored in its column's type makes the ItemArray
            /// assignment throw before the row is added.
            /// </summary>
            public UserDetailsRow AddUserDetailsRow(string userId, string userName, string password, bool isAdmin)
            {
                var row = (UserDetailsRow)this.NewRow();
                row.ItemArray = new object[] { userId, userName, password, isAdmin };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// DataTable builds Select's result array of this type, so it casts to UserDetailsRow[].
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(UserDetailsRow);
            }

            /// <summary>
            /// NewRow calls this, so every row the table creates is a UserDetailsRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new UserDetailsRow(builder);
            }
        }

        /// <summary>
        /// One row a recorded or saved session of the user.
        /// </summary>
        public class DataRegistryDataTable : DataTable
        {
            /// <summary>
            /// DateTime and SessionId are typed columns; their row getters unbox them directly, so
            /// a missing value there makes the getter throw.
            /// </summary>
            public DataRegistryDataTable()
                : base("DataRegistry")
            {
                this.Columns.Add("DateTime", typeof(DateTime));
                this.Columns.Add("SessionId", typeof(int));
                this.Columns.Add("MeasurementMode", typeof(string));
                this.Columns.Add("DataFile", typeof(string));
                this.Columns.Add("SystemMode", typeof(string));
                this.Columns.Add("DeviceInfo", typeof(string));
            }

            /// <summary>
            /// The argument order must match the six columns above, because ItemArray is filled by
            /// position.
            /// </summary>
            public DataRegistryRow AddDataRegistryRow(DateTime dateTime, int sessionId, string measurementMode, string dataFile, string systemMode, string deviceInfo)
            {
                var row = (DataRegistryRow)this.NewRow();
                row.ItemArray = new object[] { dateTime, sessionId, measurementMode, dataFile, systemMode, deviceInfo };
                this.Rows.Add(row);
                return row;
            }

            /// <summary>
            /// Rows.Remove takes the row out of the table at once instead of marking it deleted.
            /// </summary>
            public void RemoveDataRegistryRow(DataRegistryRow row)
            {
                this.Rows.Remove(row);
            }

            protected override Type GetRowType()
            {
                return typeof(DataRegistryRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DataRegistryRow(builder);
            }
        }

        #endregion


        #region Rows

        public class UserDetailsRow : DataRow
        {
            internal UserDetailsRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string UserId
            {
                // "as string" gives null when the column holds DBNull.
                get { return this["UserId"] as string; }
            }

            public string UserName
            {
                get { return this["UserName"] as string; }
            }

            /// <summary>
            /// A password left empty by a reset reads back as an empty string.
            /// </summary>
            public string Password
            {
                get { return this["Password"] as string ?? string.Empty; }
                // Password is the only column the row classes can write; every other column is set
                // only when a row is added.
                set { this["Password"] = value; }
            }

            public bool IsAdmin
            {
                // A DBNull here makes the cast throw, so every user row needs IsAdmin set.
                get { return (bool)this["IsAdmin"]; }
            }
        }

        public class DataRegistryRow : DataRow
        {
            internal DataRegistryRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public DateTime DateTime
            {
                // The cast throws on DBNull, so every registry row must carry its date and session
                // id.
                get { return (DateTime)this["DateTime"]; }
            }

            public int SessionId
            {
                get { return (int)this["SessionId"]; }
            }

            public string MeasurementMode
            {
                get { return this["MeasurementMode"] as string; }
            }

            public string DataFile
            {
                get { return this["DataFile"] as string; }
            }

            public string SystemMode
            {
                get { return this["SystemMode"] as string; }
            }

            public string DeviceInfo
            {
                get { return this["DeviceInfo"] as string; }
            }
        }

        #endregion
    }
}
