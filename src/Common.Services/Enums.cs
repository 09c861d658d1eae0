/*
 * Holds the shared enumerations for calibration and measurement modes, units, export formats,
 * report types, read positions and write results. Some set explicit numbers, so those values are
 * fixed along with the names. The others count up from zero in declared order.
 */
namespace Common.Services
{
    /// <summary>
    /// Counts from pH = 0, with None at -1, so its numbers differ from MeasurementMode, where pH is
    /// 1. DOmgl and DOPercent also come in opposite order in the two enums, so casting between them
    /// by number does not match members by name.
    /// </summary>
    public enum CalibrationMode
    {
        None = -1,

        pH = 0,

        mV = 1,

        ION = 2,

        Conductivity = 3,

        TDS = 4,

        Salinity = 5,

        Resistivity = 6,

        DOmgl = 7,

        DOPercent = 8,
    }

    public enum ExcelReleaseMode
    {
        RANGE,
        SHEET,
        SHEETS,
        BOOK,
        BOOKS,
        APPLICATION
    }

    public enum ExportFormat
    {
        Excel = 1,
        CSV = 2
    }

    public enum MeasurementMode
    {
        None = 0,
        pH = 1,
        mV = 2,
        ION = 3,
        Conductivity = 4,
        TDS = 5,
        Salinity = 6,
        Resistivity = 7,
        DOPercent = 8,
        DOmgl = 9
    }

    public enum Protocol
    {
        RS232
    }

    /// <summary>
    /// Members take 0 through 16 in declared order, so inserting or reordering members shifts every
    /// later value.
    /// </summary>
    public enum ReadDOIndex
    {
        UNIT_TYPE,
        SERIAL_NUMBER,
        FIRMWARE_VER,
        TIME_YMD,
        TIME_HMS,
        MEAS_MODE,
        MEAS_VALUE,
        MEAS_UNIT,
        TEMP_VALUE,
        TEMP_UNIT,
        TEMP_COMP,
        SAL_VALUE,
        SAL_UNIT,
        PRES_VALUE,
        PRES_UNIT,
        ELECTRODE_STATUS,
        STABILITY_STATUS
    };

    public enum ReportType
    {
        MeasurementReport,
        CalibrationReport,
        BODReport
    }

    public enum SystemMode
    {
        Live = 1,
        Saved = 2
    }

    public enum Unit
    {
        None = 0,
        pH = 1,
        mV = 2,
        RmV = 3,
        ohm = 4,
        kiloohm = 5,
        megaohm = 6,
        mS = 7,
        uS = 8,
        ppm = 9,
        molar = 10,
        mgL = 11,
        ppt = 12,
        C = 13,
        F = 14,
        Percent = 15
    }

    public enum WriteErr
    {
        SUCCESS,
        INVALID_ROW_SETTING,
        INVALID_COLUMN_SETTING,
        OVERWRITE_PROHIBIT,
        EXCEPTION_ERR
    }
}
