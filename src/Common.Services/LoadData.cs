/*
 * Base for loaded data records; GetDataValues returns a new empty dictionary unless a subclass
 * such as BodLoadData or BodExcelData overrides it.
 */
using System.Collections.Generic;

namespace Common.Services
{
    /// <summary>
    /// LoadData
    /// </summary>
    public class LoadData : DeviceResponse
    {
        #region Public Methods

        public virtual Dictionary<string, string> GetDataValues()
        {
            return new Dictionary<string, string>();
        }

        #endregion
    }
}
