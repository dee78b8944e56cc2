/*
 * Holds the program's system settings as static fields with built-in defaults, loaded from and
 * saved to a key-value settings table through SysDispositionBLL. SetDisposition reads every row
 * and parses its Value into the field matched by KeyCode; keys it does not list are ignored, so
 * those fields keep their defaults. Save writes most fields back as strings, Save(key, value)
 * writes one entry directly, and ItemValue reads one entry without touching the fields. Because
 * all state is static, every caller sees whichever values were last loaded or assigned, and
 * LoginFCD triggers the load at login.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.BLL;
using CalmeVik.GBMMS.Common;

namespace CalmeVik.GBMMS.Facade
{
    public class SysDispositionFCD
    {
        /// <summary>
        /// KeyCode strings that name each setting in the table. SetDisposition and Save match on
        /// them, so changing one breaks the link to rows already stored.
        /// </summary>
        public const string EFFECTIVE_DAY = "ArriveEffectiveDay";
        public const string RETURNBASE = "ReturnCashBase";
        public const string MEDICINE = "Medicine";
        public const string MEDICINECHS = "MedicineChinese";
        public const string SOUND = "Sound";
        public const string RETURN_OPTION = "ReturnOption";
        public const string AUTO_RETURN_DATE = "AutoReturnDate";
        public const string ISSYSDB = "IsSysDB";
        public const string ISFILLCASH = "IsFillCash";
        public const string DBVER = "DBVersion";
        public const string DBTYPE = "DBType";
        public const string MDCCHS_DOCTOR = "MdcChsDoctor";
        public const string MDC_UNSELLED = "MdcUnSelledDays";
        public const string IS_BACKUP_PATH = "IsBackUpPath";
        public const string BACKUP_PATH = "BackUpPath";
        public const string IS_BACKUP_TIME = "IsBackUpTime";
        public const string BACKUP_PERDAY = "BackUpPerDay";
        public const string BACKUP_TIME = "BackUpTime";
        public const string BACKUP_FILEMAX = "BackUpFileMax";
        public const string BACKUP_LASTTIME = "BackUpLastTime";
        public const string REPORT_PRINTER = "ReportPrinter";
        public const string BILLREPORT_PRINTER = "BillReportPrinter";
        public const string TICKET_PRINTER = "TicketPrinter";

        /// <summary>
        /// Initial name for all three printer settings until SetDisposition loads stored names.
        /// </summary>
        public const string PRINTER = "默认打印机";

        public const string OUTSTO_NOTSELL = "OutStorageSellReport";
        public const string INCOUNT_TOGETHER = "InCountTogether";
        public const string ISPAY_DISCOUNT = "IsPayDiscount";
        public const string MIN_DISCOUNT = "MinDiscount";

        /// <summary>
        /// Paper kind for A4 on ReportPrinter. LoginFCD.SetUserLogin sets it after settings load;
        /// it stays -1 before that.
        /// </summary>
        public static int A4_RawKind = -1;

        /// <summary>
        /// Stored under MIN_DISCOUNT with a default of 90. The setter accepts any int.
        /// </summary>
        public static int MinDiscount
        {
            get { return minDiscount; }
            set
            {
                minDiscount = value;
            }
        }

        public static bool IsPayDiscount
        {
            get { return isPayDiscount; }
            set
            {
                isPayDiscount = value;
            }
        }

        public static bool OutStorageSellReport
        {
            get
            {
                return isOutStorageSellReport;
            }
            set
            {
                isOutStorageSellReport = value;
            }
        }
        public static bool InCountTogether
        {
            get
            {
                return isInCountTogether;
            }
            set
            {
                isInCountTogether = value;
            }
        }

        /// <summary>
        /// Read-only here: only a DBTYPE row in SetDisposition changes it, and Save never writes it
        /// back.
        /// </summary>
        public static string DBType
        {
            get { return dbType; }
        }

        /// <summary>
        /// Set only from the DBVER row; Save does not write it.
        /// </summary>
        public static float DBVersion
        {
            get { return dbVersion; }
        }

        /// <summary>
        /// Stored under EFFECTIVE_DAY with a default of 0.
        /// </summary>
        public static int EffectiveDay
        {
            get { return effectiveDay; }
            set
            {
                effectiveDay = value;
            }
        }

        /// <summary>
        /// Stored under MDC_UNSELLED with a default of 60.
        /// </summary>
        public static int UnSelledDay
        {
            get { return unSelledDay; }
            set
            {
                unSelledDay = value;
            }
        }

        public static int ReturnBase
        {
            get { return returnBase; }
            set
            {
                returnBase = value;
            }
        }

        public static bool Medicine
        {
            get { return medicine; }
            set
            {
                medicine = value;
            }
        }

        public static bool MedicineChinese
        {
            get { return medicineChinese; }
            set
            {
                medicineChinese = value;
            }
        }

        public static bool ReturnOption
        {
            get { return returnOption; }
            set
            {
                returnOption = value;
            }
        }

        /// <summary>
        /// Stored as free text, with no parsing on load or save.
        /// </summary>
        public static string AutoReturnDate
        {
            get { return autoReturnDate; }
            set
            {
                autoReturnDate = value;
            }
        }

        public static bool IsSysDB
        {
            get { return isSysDB; }
            set
            {
                isSysDB = value;
            }
        }

        public static bool IsFillCash
        {
            get { return isFillCash; }
            set
            {
                isFillCash = value;
            }
        }

        /// <summary>
        /// Saved with two decimals through ToString("0.00"), so 1.5 is stored as 1.50.
        /// </summary>
        public static float MdcChsDoctor
        {
            get { return mdcChsDoctor; }
            set
            {
                mdcChsDoctor = value;
            }
        }

        /// <summary>
        /// Printer names start as the PRINTER constant and are replaced by stored rows.
        /// </summary>
        public static string ReportPrinter
        {
            get { return strReportPrinter; }
            set
            {
                strReportPrinter = value;
            }
        }
        public static string BillReportPrinter
        {
            get { return strBillReportPrinter; }
            set
            {
                strBillReportPrinter = value;
            }
        }
        public static string TicketPrinter
        {
            get { return strTicketPrinter; }
            set
            {
                strTicketPrinter = value;
            }
        }

        /// <summary>
        /// Flag stored under IS_BACKUP_PATH, paired with BackUpPath.
        /// </summary>
        public static bool BackUpPathIs
        {
            get { return blnIsBackUpPath; }
            set
            {
                blnIsBackUpPath = value;
            }
        }

        public static string BackUpPath
        {
            get { return strBackUpPath; }
            set
            {
                strBackUpPath = value;
            }
        }

        public static bool BackUpTimeIs
        {
            get { return blnIsBackUpTime; }
            set
            {
                blnIsBackUpTime = value;
            }
        }

        /// <summary>
        /// Stored under BACKUP_PERDAY with a default of 2.
        /// </summary>
        public static int BackUpPerDay
        {
            get { return intBackUpPerDay; }
            set
            {
                intBackUpPerDay = value;
            }
        }

        /// <summary>
        /// Only the time of day matters. Loading adds a fixed date in front of the stored text, and
        /// Save writes HH:mm, so seconds are lost on a round trip. Example: a stored 23:30 loads as
        /// that fixed date at 23:30.
        /// </summary>
        public static DateTime BackUpTime
        {
            get { return dtBackUpTime; }
            set
            {
                dtBackUpTime = value;
            }
        }
        public static int BackUpFileMax
        {
            get { return intBackUpFileMax; }
            set
            {
                intBackUpFileMax = value;
            }
        }

        /// <summary>
        /// Loaded from BACKUP_LASTTIME but left out of Save(), so changing it in the table takes
        /// Save(key, value).
        /// </summary>
        public static DateTime BackUpLastTime
        {
            get { return dtBackUpLastTime; }
            set
            {
                dtBackUpLastTime = value;
            }
        }

        #region static declare

        /// <summary>
        /// Defaults that stay in effect when no table row sets them.
        /// </summary>
        private static int effectiveDay = 0, unSelledDay = 60;
        private static float mdcChsDoctor = 1.0f;
        private static int returnBase = 0;
        private static bool medicine = true, medicineChinese = true, returnOption = false;
        private static string autoReturnDate = "1月1号";
        private static bool isSysDB = false, isFillCash = false;
        private static string dbType = "Person";
        /// <summary>
        /// One shared data-access helper for all static and instance members.
        /// </summary>
        private static SysDispositionBLL sysDispositionBLL = new SysDispositionBLL();

        /// <summary>
        /// Neither loaded nor saved by this class; only direct assignment changes it.
        /// </summary>
        public static bool ChsCodeLike = true;

        private static float dbVersion = 1.0f;

        private static bool isOutStorageSellReport = false;
        private static bool isInCountTogether = false;

        private static int minDiscount = 90;
        private static bool isPayDiscount = false;

        private static string strReportPrinter = PRINTER;
        private static string strBillReportPrinter = PRINTER;
        private static string strTicketPrinter = PRINTER;

        private static bool blnIsBackUpPath = false;
        private static string strBackUpPath = "";
        private static bool blnIsBackUpTime = false;
        private static int intBackUpPerDay = 2;
        /// <summary>
        /// The date part is a fixed placeholder; only the time is used.
        /// </summary>
        private static DateTime dtBackUpTime = DateTime.Parse("2000-1-1 11:50");
        private static int intBackUpFileMax = 4;
        private static DateTime dtBackUpLastTime = DateTime.Parse("2000-1-1");

        #endregion

        /// <summary>
        /// An instance method, but it writes only static fields. Each Value goes through int, bool,
        /// float or DateTime.Parse under the current culture, so malformed text throws and stops
        /// the loop, and later rows are not loaded. If a key repeats, the last row wins.
        /// </summary>
        public void SetDisposition()
        {
            DataTable dt = sysDispositionBLL.GetSysDisposition();
            foreach (DataRow dr in dt.Rows)
            {
                switch (dr["KeyCode"].ToString())
                {
                    case EFFECTIVE_DAY:
                        effectiveDay = int.Parse(dr["Value"].ToString());
                        break;
                    case RETURNBASE:
                        returnBase = int.Parse(dr["Value"].ToString());
                        break;
                    case MEDICINE:
                        medicine = bool.Parse(dr["Value"].ToString());
                        break;
                    case MEDICINECHS:
                        medicineChinese = bool.Parse(dr["Value"].ToString());
                        break;
                    // DBVersion and DBType are set only in this method.
                    case DBVER:
                        dbVersion = float.Parse(dr["Value"].ToString());
                        break;
                    case RETURN_OPTION:
                        returnOption = bool.Parse(dr["Value"].ToString());
                        break;
                    case AUTO_RETURN_DATE:
                        autoReturnDate = dr["Value"].ToString();
                        break;
                    case ISSYSDB:
                        isSysDB = bool.Parse(dr["Value"].ToString());
                        break;
                    case ISFILLCASH:
                        isFillCash = bool.Parse(dr["Value"].ToString());
                        break;
                    case MDCCHS_DOCTOR:
                        mdcChsDoctor = float.Parse(dr["Value"].ToString());
                        break;
                    case DBTYPE:
                        dbType = dr["Value"].ToString();
                        break;
                    case REPORT_PRINTER:
                        strReportPrinter = dr["Value"].ToString();
                        break;
                    case BILLREPORT_PRINTER:
                        strBillReportPrinter = dr["Value"].ToString();
                        break;
                    case TICKET_PRINTER:
                        strTicketPrinter = dr["Value"].ToString();
                        break;
                    case MDC_UNSELLED:
                        unSelledDay = int.Parse(dr["Value"].ToString());
                        break;
                    case IS_BACKUP_PATH:
                        blnIsBackUpPath = bool.Parse(dr["Value"].ToString());
                        break;
                    case BACKUP_PATH:
                        strBackUpPath = dr["Value"].ToString();
                        break;
                    case IS_BACKUP_TIME:
                        blnIsBackUpTime = bool.Parse(dr["Value"].ToString());
                        break;
                    case BACKUP_PERDAY:
                        intBackUpPerDay = int.Parse(dr["Value"].ToString());
                        break;
                    case BACKUP_TIME:
                        // Adding the fixed date turns time-only text such as 08:30 into a full
                        // DateTime.
                        dtBackUpTime = DateTime.Parse("2000-1-1 " + dr["Value"].ToString());
                        break;
                    case BACKUP_FILEMAX:
                        intBackUpFileMax = int.Parse(dr["Value"].ToString());
                        break;
                    case BACKUP_LASTTIME:
                        dtBackUpLastTime = DateTime.Parse(dr["Value"].ToString());
                        break;
                    case OUTSTO_NOTSELL:
                        isOutStorageSellReport = bool.Parse(dr["Value"].ToString());
                        break;
                    case INCOUNT_TOGETHER:
                        isInCountTogether = bool.Parse(dr["Value"].ToString());
                        break;
                    case ISPAY_DISCOUNT:
                        isPayDiscount = bool.Parse(dr["Value"].ToString());
                        break;
                    case MIN_DISCOUNT:
                        minDiscount = int.Parse(dr["Value"].ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Sends one Update per setting. Bools are written as True or False by bool.ToString, which
        /// bool.Parse in SetDisposition reads back. DBType, DBVersion and BackUpLastTime are not
        /// written.
        /// </summary>
        public static void Save()
        {
            sysDispositionBLL.Update(EFFECTIVE_DAY, effectiveDay.ToString());
            sysDispositionBLL.Update(MDC_UNSELLED, unSelledDay.ToString());
            sysDispositionBLL.Update(RETURNBASE, returnBase.ToString());
            sysDispositionBLL.Update(MEDICINE, medicine.ToString());
            sysDispositionBLL.Update(MEDICINECHS, medicineChinese.ToString());
            sysDispositionBLL.Update(RETURN_OPTION, returnOption.ToString());
            sysDispositionBLL.Update(AUTO_RETURN_DATE, autoReturnDate.ToString());
            sysDispositionBLL.Update(ISSYSDB, isSysDB.ToString());
            sysDispositionBLL.Update(ISFILLCASH, isFillCash.ToString());
            sysDispositionBLL.Update(MDCCHS_DOCTOR, mdcChsDoctor.ToString("0.00"));
            sysDispositionBLL.Update(REPORT_PRINTER, strReportPrinter);
            sysDispositionBLL.Update(BILLREPORT_PRINTER, strBillReportPrinter);
            sysDispositionBLL.Update(TICKET_PRINTER, strTicketPrinter);
            sysDispositionBLL.Update(IS_BACKUP_PATH, blnIsBackUpPath.ToString());
            sysDispositionBLL.Update(BACKUP_PATH, strBackUpPath);
            sysDispositionBLL.Update(IS_BACKUP_TIME, blnIsBackUpTime.ToString());
            sysDispositionBLL.Update(BACKUP_PERDAY, intBackUpPerDay.ToString());
            // HH:mm matches the time-only text that SetDisposition expects for this key.
            sysDispositionBLL.Update(BACKUP_TIME, dtBackUpTime.ToString("HH:mm"));
            sysDispositionBLL.Update(BACKUP_FILEMAX, intBackUpFileMax.ToString());

            sysDispositionBLL.Update(OUTSTO_NOTSELL, isOutStorageSellReport.ToString());
            sysDispositionBLL.Update(INCOUNT_TOGETHER, isInCountTogether.ToString());

            sysDispositionBLL.Update(ISPAY_DISCOUNT, isPayDiscount.ToString());
            sysDispositionBLL.Update(MIN_DISCOUNT, minDiscount.ToString());
        }

        /// <summary>
        /// Writes one entry without changing the matching static field, which keeps its old value
        /// until SetDisposition runs again.
        /// </summary>
        public static void Save(string key, string value)
        {
            sysDispositionBLL.Update(key, value);
        }

        /// <summary>
        /// Reads one entry straight from the table and returns the first row's Value. A key with no
        /// row gives an empty string, the same result as a stored empty value.
        /// </summary>
        public static string ItemValue(string key)
        {
            DataTable dt = sysDispositionBLL.GetSysDisposition(key);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                return dr["Value"].ToString();
            }
            return "";
        }
    }
}
