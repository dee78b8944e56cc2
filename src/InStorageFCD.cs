/*
 * Gives the stock-in screens one entry point over the business-layer objects for the drug and Chs
 * families: voucher headers, draft rows, stock rooms, batches, history records, plans and
 * dictionary lookups. Most methods pass their arguments straight to one business object. The few
 * that hold logic do one of four things: route a voucher ID to the drug or Chs family by where "X"
 * sits in it, number new voucher IDs from a prefix, put "%" in front of ChsCode searches when
 * SysDispositionFCD.ChsCodeLike is set, or build WHERE text for the history date queries. The
 * To... converters turn a grid row, a view object or an imported DataRow into model objects,
 * stamping today's date and filling empty dates with DEFAULT_DATE. The batch converters also fetch
 * price data by key while they build.
 */
using System;
using CalmeVik.GBMMS.Model;
using CalmeVik.GBMMS.BLL;
using System.Data;
using System.Windows.Forms;
namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// Each instance creates its own set of business objects in field initializers; drug records
    /// are keyed by BarCode and Chs records by ChsMdcID or ID throughout the converters below.
    /// </summary>
    public class InStorageFCD
    {
        /// <summary>
        /// The business objects come in pairs, one for the drug family and one for the Chs family
        /// (batch, room, draft, history, dictionary, voucher, plan); each method below picks the
        /// member of the pair that matches its record type.
        /// </summary>
        private MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();
        private MdcChsBatchBLL mdcChsBatchBLL = new MdcChsBatchBLL();
        private InStorageBLL inStorageBll = new InStorageBLL();
        private InterPlanBLL interPlanBLL = new InterPlanBLL();
        private InterChsPlanBLL interChsPlanBLL = new InterChsPlanBLL();
        private MdcRoomBLL mdcRoomBLL = new MdcRoomBLL();
        private MdcChsRoomBLL mdcChsRoomBLL = new MdcChsRoomBLL();
        private InChsStorageBLL inChsStorageBll = new InChsStorageBLL();
        /// <summary>
        /// InsertInStorageHistory and InsertInChsStorageHistory hand converted records to these
        /// history objects, and the date-range queries at the end all read through
        /// inStorageHistoryBLL.
        /// </summary>
        private InStorageHistoryBLL inStorageHistoryBLL = new InStorageHistoryBLL();
        private InChsStorageHistoryBLL inChsStorageHistoryBLL = new InChsStorageHistoryBLL();
        private DictionaryMdcBLL dictionaryMdcBLL = new DictionaryMdcBLL();
        private DictionaryMdcChsBLL dictionaryMdcChsBLL = new DictionaryMdcChsBLL();

        /// <summary>
        /// Voucher header objects; methods that take a voucher ID but no record type choose between
        /// these two by the position of "X" in the ID.
        /// </summary>
        private MdcInVouchersBLL mdcInVouchersBLL = new MdcInVouchersBLL();
        private MdcChsInVouchersBLL mdcChsInVouchersBLL = new MdcChsInVouchersBLL();
        /// <summary>
        /// Placeholder stored wherever an input date is empty, and in ToMdcBatch also when it reads
        /// as 0001-01-01; it is parsed on each use, so every fallback yields the same DateTime
        /// value.
        /// </summary>
        private const string DEFAULT_DATE = "1753-01-01";

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value can sit inside a '...' SQL literal, for example
            // O'Neil becomes O''Neil; null comes back as null, which string.Format then writes as
            // empty text, giving a comparison with ''.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 药品入库单
        /// <summary>
        /// 查找药品入库单是否已存在
        /// </summary>
        /// <param name="no">入库单号ID后4位</param>
        /// <returns>T：存在；False：不存在</returns>
        public bool IsExistMdcChsInVouchersByNo(string no)
        {
            // Existence comes from the same lookup GetMdcChsInVouchersByNo uses: true when at
            // least one row comes back, so two or more matches also read as existing.
            DataTable dt = mdcChsInVouchersBLL.GetMdcChsInVouchersByNo(no);
            if (dt.Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 根据ID后4位查找药品入库单
        /// </summary>
        /// <param name="no">入库单号ID后4位</param>
        /// <returns>药品入库单表</returns>
        public DataTable GetMdcChsInVouchersByNo(string no)
        {
            // Same query as IsExistMdcChsInVouchersByNo, but the rows themselves are returned for
            // callers that need more than a yes or no.
            return mdcChsInVouchersBLL.GetMdcChsInVouchersByNo(no);
        }

        /// <summary>
        /// 查找药品入库单是否已存在
        /// </summary>
        /// <param name="no">入库单号ID后4位</param>
        /// <returns>T：存在；False：不存在</returns>
        public bool IsExistMdcInVouchersNo(string no)
        {
            // Drug-family twin of IsExistMdcChsInVouchersByNo: true when mdcInVouchersBLL returns
            // one or more rows for the number.
            DataTable dt = mdcInVouchersBLL.GetMdcInVouchersByNo(no);
            if (dt.Rows.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 根据ID后4位查找药品入库单
        /// </summary>
        /// <param name="no">入库单号ID后4位</param>
        /// <returns>药品入库单表</returns>
        public DataTable GetMdcInVouchersByNo(string no)
        {
            // Returns, unchanged, the rows that IsExistMdcInVouchersNo counts.
            return mdcInVouchersBLL.GetMdcInVouchersByNo(no);
        }

        /// <summary>
        /// 查找药品入库表中ID字段
        /// </summary>
        /// <param name="id">入库单号ID</param>
        /// <returns></returns>
        public DataTable GetMdcInVouchers(string id)
        {
            DataTable dt = null;
            // The family is picked from the ID text: IndexOf gives the first position of "X", and
            // only a position of 1 or more selects the drug vouchers. For example "AB-X0012" gives
            // 3 and goes to mdcInVouchersBLL, while "X0012" gives 0 and "AB0012" gives -1, and
            // both go to the Chs vouchers. A null id throws before either lookup runs.
            if (id.IndexOf("X") > 0)
            {
                dt = mdcInVouchersBLL.GetMdcInVouchers(id);
            }
            else
            {
                dt = mdcChsInVouchersBLL.GetMdcChsInVouchers(id);
            }
                
            // One of the two branches always assigns dt before this return.
            return dt;
        }

        /// <summary>
        /// 删除完整的中药饮片入库
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DeleteInChsStorage(string id)
        {
            // Removes draft Chs rows for one stock-in ID; the three-argument overload further down
            // narrows the delete to a single item within the ID.
            return inChsStorageBll.Delete(id);
        }

        /// <summary>
        /// 删除完整的药品入库
        /// </summary>
        /// <param name="id">入库流水号</param>
        /// <returns>影响的行数</returns>
        public int DeleteInStorage(string id)
        {
            // Drug-family counterpart of DeleteInChsStorage(id); the row count comes straight from
            // inStorageBll.
            return inStorageBll.Delete(id);
        }

        /// <summary>
        /// 通过ID查找中药饮片入库历史
        /// </summary>
        /// <param name="id">入库流水号</param>
        /// <returns>入库表</returns>
        public DataTable GetInChsStorageByID(string id)
        {
            // Reads Chs history rows for one stock-in ID through the history object, not the draft
            // rows that GetInChsStoragById reads from inChsStorageBll.
            return inChsStorageHistoryBLL.GetInChsStorageByID(id);
        }

        /// <summary>
        ///  通过ID查找药品入库历史
        /// </summary>
        /// <param name="id">入库流水号</param>
        /// <returns>入库表</returns>
        public DataTable GetInStorageByID(string id)
        {
            // Reads drug history rows for one stock-in ID through inStorageHistoryBLL.
            return inStorageHistoryBLL.GetInStorageByID(id);
        }

        /// <summary>
        /// 删除完整的药品入库
        /// </summary>
        /// <returns></returns>
        public int DeleteInStorage()
        {
            // Calls the business-layer Delete with no key, so which draft rows go is decided
            // inside inStorageBll; compare the keyed overloads DeleteInStorage(id) and
            // DeleteInStorage(barCode, name, id).
            return inStorageBll.Delete();
        }

        /// <summary>
        /// 删除完整的中药饮片入库
        /// </summary>
        /// <returns></returns>
        public int DeleteInChsStorage()
        {
            // Keyless Chs counterpart of DeleteInStorage(); the scope of the delete is set inside
            // inChsStorageBll.
            return inChsStorageBll.Delete();
        }

        /// <summary>
        /// 查找药品入库表总纪录数
        /// </summary>
        /// <returns></returns>
        public int GetMdcInVouchersCount()
        {
            // Returns the drug voucher object's count unchanged.
            return mdcInVouchersBLL.GetMdcInVouchersCount();
        }

        /// <summary>
        /// 查找药品入库表总纪录数
        /// </summary>
        /// <returns></returns>
        public int GetMdcChsInVouchersCount()
        {
            // Reads the count from the Chs voucher object, mdcChsInVouchersBLL, and returns it
            // unchanged.
            return mdcChsInVouchersBLL.GetMdcInVouchersCount();
        }

        /// <summary>
        /// 增加药品入库单
        /// </summary>
        /// <param name="mdcInVouchers">入库单</param>
        /// <returns></returns>
        public int InsertMdcChsInVouchers(MdcChsInVouchers mdcInVouchers)
        {
            // Inserts a Chs voucher header; IDs for new Chs headers can be produced with
            // GetNewMdcChsInVouchersID.
            return mdcChsInVouchersBLL.Insert(mdcInVouchers);
        }

        /// <summary>
        /// 更新药品明细单中的入库与未入库
        /// </summary>
        /// <param name="id">入库单号ID</param>
        public void UpdateMdcInState(string id)
        {
            // Uses the same "X" position test as GetMdcInVouchers(id): an "X" at index 1 or later
            // updates the drug voucher, anything else updates the Chs voucher. Nothing is returned
            // to the caller.
            if (id.IndexOf("X") > 0)
            {
                mdcInVouchersBLL.UpdateIn(id);
            }
            else
            {
                mdcChsInVouchersBLL.UpdateIn(id);
            }
        }

        /// <summary>
        /// 查找所有药品入库表记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetMdcChsInVouchers()
        {
            // Returns every Chs voucher row the business layer gives back, with no filter added
            // here.
            return mdcChsInVouchersBLL.GetMdcChsInVouchers();
        }

        /// <summary>
        /// 查找下一个可以使用的ID
        /// </summary>
        /// <param name="preID">ID前16位</param>
        /// <returns>ID</returns>
        public string GetNewMdcChsInVouchersID(string preID)
        {
            // The next number is the current maximum for the prefix plus one, padded to at least
            // four digits by the "0000" format. For example a maximum of 41 gives 42 and the ID
            // preID + "0042". A maximum of 9999 gives "10000", five digits, because the format
            // only sets a minimum width.
            int no = mdcChsInVouchersBLL.GetMaxID(preID);
            no++;
            return preID + no.ToString("0000");
        }

        /// <summary>
        /// 删除药品入库表
        /// </summary>
        /// <param name="preID">ID前16位</param>
        /// <returns>影响行数</returns>
        public int DeleteMdcChsInVouchers(string preID)
        {
            // Passes the argument to the Chs voucher Delete and returns the affected row count.
            return mdcChsInVouchersBLL.Delete(preID);
        }

        /// <summary>
        /// 查找药品入库表中的第一个记录
        /// </summary>
        /// <returns></returns>
        public DataTable First(string id)
        {
            // Here id only chooses the family through the "X" test and is not passed on, so the
            // first record comes from whichever voucher table that test picks.
            if (id.IndexOf("X") > 0)
            {
                return mdcInVouchersBLL.FirstInVouchers();
            }
            else
            {
                return mdcChsInVouchersBLL.FirstInVouchers();
            }
        }

        /// <summary>
        /// 查找药品入库表中的下一个记录
        /// </summary>
        /// <param name="id">入库单号ID</param>
        /// <returns></returns>
        public DataTable Next(string id)
        {
            // Here id both chooses the family and is passed on as the record to step forward from,
            // so paging from a drug voucher ID keeps reading drug vouchers.
            if (id.IndexOf("X") > 0)
            {
                return mdcInVouchersBLL.NextInVouchers(id);
            }
            else
            {
                return mdcChsInVouchersBLL.NextInVouchers(id);
            }
        }

        /// <summary>
        /// 查找药品入库表中的上一个记录
        /// </summary>
        /// <param name="id">入库单号ID</param>
        /// <returns></returns>
        public DataTable Previous(string id)
        {
            // Mirror of Next: the same "X" routing, with id passed on as the record to step back
            // from.
            if (id.IndexOf("X") > 0)
            {
                return mdcInVouchersBLL.PreviousInVouchers(id);
            }
            else
            {
                return mdcChsInVouchersBLL.PreviousInVouchers(id);
            }
        }

        /// <summary>
        /// 查找药品入库表中的最后一个记录
        /// </summary>
        /// <returns></returns>
        public DataTable Last(string id)
        {
            // As in First, id decides only the family and is otherwise unused.
            if (id.IndexOf("X") > 0)
            {
                return mdcInVouchersBLL.LastInVouchers();
            }
            else
            {
                return mdcChsInVouchersBLL.LastInVouchers();
            }
        }

        /// <summary>
        /// 增加药品入库单
        /// </summary>
        /// <param name="mdcInVouchers">入库单</param>
        /// <returns></returns>
        public int InsertMdcInVouchers(MdcInVouchers mdcInVouchers)
        {
            // Inserts a drug voucher header; GetNewMdcInVouchersID builds numbered IDs for the
            // drug family.
            return mdcInVouchersBLL.Insert(mdcInVouchers);
        }

        /// <summary>
        /// 查找所有药品入库表记录
        /// </summary>
        /// <returns></returns>
        public DataTable GetMdcInVouchers()
        {
            // Returns all drug voucher rows as the business layer supplies them.
            return mdcInVouchersBLL.GetMdcInVouchers();
        }

        /// <summary>
        /// 查找下一个可以使用的ID
        /// </summary>
        /// <param name="preID">ID前16位</param>
        /// <returns>ID</returns>
        public string GetNewMdcInVouchersID(string preID)
        {
            // Same numbering as GetNewMdcChsInVouchersID, but the maximum comes from the drug
            // voucher object: for example a maximum of 0 yields preID + "0001".
            int no = mdcInVouchersBLL.GetMaxID(preID);
            no++;
            return preID + no.ToString("0000");
        }

        /// <summary>
        /// 删除药品入库表
        /// </summary>
        /// <param name="preID">ID前16位</param>
        /// <returns>影响行数</returns>
        public int DeleteMdcInVouchers(string preID)
        {
            // Forwards to the drug voucher Delete and returns its row count.
            return mdcInVouchersBLL.Delete(preID);
        }
        #endregion

        #region 药品字典
        /// <summary>
        /// 通过编码查找药品目录
        /// </summary>
        /// <param name="chsCode">药品编码</param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcChsByChsCode(string chsCode)
        {
            // The business layer appends "%", so the code matches at the start of a stored code.
            // With the ChsCodeLike setting on, a leading "%" as well lets it match anywhere in
            // the code. The same switch is applied in the ChsCode lookups that go through a
            // business-layer ChsCode method (GetInStorageHistoryByChsCode builds its own).
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return dictionaryMdcChsBLL.GetDictionaryMdcChsByChsCode(chsCode);
        }

        /// <summary>
        /// 通过编码查找药品目录
        /// </summary>
        /// <param name="chsCode">药品编码</param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcByChsCode(string chsCode)
        {
            // Drug dictionary lookup under the same ChsCodeLike switch as the Chs dictionary
            // above. The setting is read on every call, so a change takes effect on the next
            // search.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return dictionaryMdcBLL.GetDictionaryMdcByChsCode(chsCode);
        }

        /// <summary>
        /// 通过条码查找药品目录
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public DataTable GetDictionaryMdcByBarCode(string barCode)
        {
            // Barcode lookups are passed on as given; unlike the ChsCode lookups, no "%" is added,
            // whatever ChsCodeLike says.
            return dictionaryMdcBLL.GetDictionaryMdcByBarCode(barCode);
        }

        /// <summary>
        /// 查找中药库存
        /// </summary>
        /// <param name="chsCode">药品编码</param>
        /// <returns></returns>
        public DataTable GetMdcChsInStorageByChsCode(string chsCode)
        {
            // Chs stock search by code; with ChsCodeLike on, a code such as "AB" is sent as "%AB".
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return mdcChsRoomBLL.GetInStorageByChsCode(chsCode);
        }

        /// <summary>
        /// 查找中药库存
        /// </summary>
        /// <param name="id">流水号</param>
        /// <returns></returns>
        public DataTable GetMdcChsInStorageByID(string id)
        {
            // Looks up Chs stock by ID exactly as given, with no pattern added.
            return mdcChsRoomBLL.GetInStorageByID(id);
        }

        /// <summary>
        /// 查找药品库存
        /// </summary>
        /// <param name="chsCode">药品编码</param>
        /// <returns></returns>
        public DataTable GetMdcInStorageByChsCode(string chsCode)
        {
            // Drug stock search by code, prefixed with "%" when ChsCodeLike is on, just like the
            // Chs stock search.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return mdcRoomBLL.GetInStorageByChsCode(chsCode);
        }

        /// <summary>
        /// 查找药品库存
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public DataTable GetMdcInStorageByBarCode(string barCode)
        {
            // Drug stock by barcode, passed through unchanged.
            return mdcRoomBLL.GetInStorageByBarCode(barCode);
        }

        /// <summary>
        /// 更新药品入库流水帐
        /// </summary>
        /// <param name="mdcBatch">药品批次</param>
        /// <returns>影响的行数</returns>
        public int UpdateInStorageBatch(MdcBatch mdcBatch)
        {
            // Updates drug history from a batch object; the overload below takes a full
            // InStorageHistory instead, and both return the business layer's row count.
            return inStorageHistoryBLL.Update(mdcBatch);
        }

        /// <summary>
        /// 更新药品入库流水帐
        /// </summary>
        /// <param name="inStorageHistory">药品入库流水帐</param>
        /// <returns>影响的行数</returns>
        public int UpdateInStorage(InStorageHistory inStorageHistory)
        {
            // Returns the row count from updating one history record through inStorageHistoryBLL.
            return inStorageHistoryBLL.Update(inStorageHistory);
        }

        /// <summary>
        /// 通过条码查找药品临时表是否已经存在
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <param name="id">药品入库ID</param>
        /// <returns>表</returns>
        public DataTable GetInStorageByBarCode(string barCode, string id)
        {
            // Checks the draft by barcode within one stock-in ID; both values go to inStorageBll
            // unchanged.
            return inStorageBll.GetInStorageByBarCode(barCode, id);
        }

        /// <summary>
        /// 通过ID查找药品入库临时表
        /// </summary>
        /// <param name="id">药品入库ID</param>
        /// <returns>DataTable</returns>
        public DataTable GetInChsStoragById(string id)
        {
            // Reads draft Chs rows for one ID from inChsStorageBll, unlike GetInChsStorageByID
            // above, which reads history.
            return inChsStorageBll.GetInChsStorageByID(id);
        }

        /// <summary>
        /// 将药品入库临时表一行转成药品入库流水帐
        /// </summary>
        /// <param name="dataRow">药品入库临时表一行</param>
        /// <returns>药品入库流水帐</returns>
        public InStorageHistory ToInStorageHistory(DataGridViewRow dataRow)
        {
            // Builds a history record from an on-screen grid row by column name. Every listed cell
            // must exist and hold a non-null value, since each is read with Value.ToString().
            // Count must parse as int and Price as float, and a non-empty date cell must parse as
            // a date; otherwise the parse throws and no record is returned.
            InStorageHistory inStorageHistory = new InStorageHistory();

            inStorageHistory.BarCode = dataRow.Cells["BarCode"].Value.ToString();
            inStorageHistory.ChsCode = dataRow.Cells["ChsCode"].Value.ToString();
            // InStorageDate ignores the row and takes today's date with the time cleared, so 14:30
            // on a given day becomes that day at 00:00; the history date queries at the end
            // compare against such midnight values.
            inStorageHistory.InStorageDate = DateTime.Now.Date;
            // int.Parse and float.Parse use the current culture, so a price such as 12.5 parses
            // only where "." is the decimal separator.
            inStorageHistory.Count = int.Parse(dataRow.Cells["Count"].Value.ToString());
            inStorageHistory.LicenseTitle = dataRow.Cells["LicenseTitle"].Value.ToString();
            inStorageHistory.Name = dataRow.Cells["Name"].Value.ToString();
            inStorageHistory.Price = float.Parse(dataRow.Cells["Price"].Value.ToString());
            inStorageHistory.Standards = dataRow.Cells["Standards"].Value.ToString();
            inStorageHistory.SupplyFactoryCode = dataRow.Cells["SupplyFactoryCode"].Value.ToString();
            inStorageHistory.TypeCode = dataRow.Cells["TypeCode"].Value.ToString();
            inStorageHistory.UnitCode = dataRow.Cells["UnitCode"].Value.ToString();
            inStorageHistory.DrugFormCode = dataRow.Cells["DrugFormCode"].Value.ToString();
            inStorageHistory.ProductionFactoryCode = dataRow.Cells["ProductionFactoryCode"].Value.ToString();
            // An empty cell becomes DEFAULT_DATE. Any other text must parse as a date, or
            // DateTime.Parse throws.
            if (dataRow.Cells["ProductionDate"].Value.ToString() == "")
            {
                inStorageHistory.ProductionDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                inStorageHistory.ProductionDate = DateTime.Parse(dataRow.Cells["ProductionDate"].Value.ToString());
            }
            if (dataRow.Cells["InDate"].Value.ToString() == "")
            {
                inStorageHistory.InDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                inStorageHistory.InDate = DateTime.Parse(dataRow.Cells["InDate"].Value.ToString());
            }
            if (dataRow.Cells["EffectiveDate"].Value.ToString() == "")
            {
                inStorageHistory.EffectiveDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                inStorageHistory.EffectiveDate = DateTime.Parse(dataRow.Cells["EffectiveDate"].Value.ToString());
            }
            // BatchNumber, Worker and InStorageID are copied as text; an empty cell gives an empty
            // string, not a default.
            inStorageHistory.BatchNumber = dataRow.Cells["BatchNumber"].Value.ToString();
            inStorageHistory.Worker = dataRow.Cells["Worker"].Value.ToString();
            inStorageHistory.InStorageID = dataRow.Cells["InStorageID"].Value.ToString();
            return inStorageHistory;
        }

        /// <summary>
        /// 将药品入库临时表一行转成药品入库流水帐
        /// </summary>
        /// <param name="inStorageView">药品入库临时表一行</param>
        /// <returns>药品入库流水帐</returns>
        public InStorageHistory ToInStorageHistory(InStorageView inStorageView)
        {
            // View-based twin of the grid version: values are copied as typed, so nothing is
            // parsed and no DEFAULT_DATE substitution is made; the view's dates go into the record
            // as they are.
            InStorageHistory inStorageHistory = new InStorageHistory();

            inStorageHistory.BarCode = inStorageView.BarCode;
            inStorageHistory.ChsCode = inStorageView.ChsCode;
            // Today's date, as in the grid version, regardless of the view's own InDate.
            inStorageHistory.InStorageDate = DateTime.Now.Date;
            inStorageHistory.Count = inStorageView.Count;
            inStorageHistory.LicenseTitle = inStorageView.LicenseTitle;
            inStorageHistory.Name = inStorageView.Name;
            inStorageHistory.Price = inStorageView.Price;
            inStorageHistory.Standards = inStorageView.Standards;
            inStorageHistory.SupplyFactoryCode = inStorageView.SupplyFactoryCode;
            inStorageHistory.TypeCode = inStorageView.TypeCode;
            inStorageHistory.UnitCode = inStorageView.UnitCode;
            inStorageHistory.DrugFormCode = inStorageView.DrugFormCode;
            inStorageHistory.ProductionFactoryCode = inStorageView.ProductionFactoryCode;
            inStorageHistory.ProductionDate = inStorageView.ProductionDate;
            inStorageHistory.InDate = inStorageView.InDate;
            inStorageHistory.EffectiveDate = inStorageView.EffectiveDate;
            inStorageHistory.BatchNumber = inStorageView.BatchNumber;
            inStorageHistory.Worker = inStorageView.Worker;
            // Unlike the grid version, this overload never sets InStorageID, so the record keeps
            // whatever default the InStorageHistory type gives it.
            return inStorageHistory;
        }
        /// <summary>
        /// 将中药入库临时表一行转成中药入库流水帐
        /// </summary>
        /// <param name="dataRow">中药入库临时表一行</param>
        /// <returns>药品入库流水帐</returns>
        public InChsStorageHistory ToInChsStorageHistory(DataGridViewRow dataRow)
        {
            // Chs history from a grid row: the same column-by-name reads and parse rules as
            // ToInStorageHistory, but keyed by ChsMdcID, with ProductionAreaCode and a single date
            // column, InDate.
            InChsStorageHistory inChsStorageHistory = new InChsStorageHistory();

            inChsStorageHistory.ChsMdcID = dataRow.Cells["ChsMdcID"].Value.ToString();
            inChsStorageHistory.ChsCode = dataRow.Cells["ChsCode"].Value.ToString();
            // Stamped with today's date, time cleared.
            inChsStorageHistory.InStorageDate = DateTime.Now.Date;
            inChsStorageHistory.Count = int.Parse(dataRow.Cells["Count"].Value.ToString());
            inChsStorageHistory.Name = dataRow.Cells["Name"].Value.ToString();
            inChsStorageHistory.Price = float.Parse(dataRow.Cells["Price"].Value.ToString());
            inChsStorageHistory.Standards = dataRow.Cells["Standards"].Value.ToString();
            inChsStorageHistory.SupplyFactoryCode = dataRow.Cells["SupplyFactoryCode"].Value.ToString();
            inChsStorageHistory.TypeCode = dataRow.Cells["TypeCode"].Value.ToString();
            inChsStorageHistory.UnitCode = dataRow.Cells["UnitCode"].Value.ToString();
            inChsStorageHistory.ProductionAreaCode = dataRow.Cells["ProductionAreaCode"].Value.ToString();
            // An empty InDate becomes DEFAULT_DATE, and any other text must parse as a date.
            if (dataRow.Cells["InDate"].Value.ToString() == "")
            {
                inChsStorageHistory.InDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                inChsStorageHistory.InDate = DateTime.Parse(dataRow.Cells["InDate"].Value.ToString());
            }
            inChsStorageHistory.Worker = dataRow.Cells["Worker"].Value.ToString();
            // InStorageID ties the history row to its stock-in ID and is read from the grid cell
            // like the other text fields.
            inChsStorageHistory.InStorageID = dataRow.Cells["InStorageID"].Value.ToString();
            return inChsStorageHistory;
        }

        /// <summary>
        /// 将中药药品入库临时表一行转成中药入库流水帐
        /// </summary>
        /// <param name="inChsStorageView">中药药品入库临时表一行</param>
        /// <returns>药品入库流水帐</returns>
        public InChsStorageHistory ToInChsStorageHistory(InChsStorageView inChsStorageView)
        {
            // Copies a Chs view field by field with today's InStorageDate; as with the drug view
            // overload, InStorageID is not set.
            InChsStorageHistory inChsStorageHistory = new InChsStorageHistory();

            inChsStorageHistory.ChsMdcID = inChsStorageView.ChsMdcID;
            inChsStorageHistory.ChsCode = inChsStorageView.ChsCode;
            inChsStorageHistory.InStorageDate = DateTime.Now.Date;
            inChsStorageHistory.Count = inChsStorageView.Count;
            inChsStorageHistory.Name = inChsStorageView.Name;
            inChsStorageHistory.Price = inChsStorageView.Price;
            inChsStorageHistory.Standards = inChsStorageView.Standards;
            inChsStorageHistory.SupplyFactoryCode = inChsStorageView.SupplyFactoryCode;
            inChsStorageHistory.TypeCode = inChsStorageView.TypeCode;
            inChsStorageHistory.UnitCode = inChsStorageView.UnitCode;
            inChsStorageHistory.ProductionAreaCode = inChsStorageView.ProductionAreaCode;
            inChsStorageHistory.InDate = inChsStorageView.InDate;
            inChsStorageHistory.Worker = inChsStorageView.Worker;
            return inChsStorageHistory;
        }

        /// <summary>
        /// 将药品入库临时表一行转成药品入库临时表
        /// </summary>
        /// <param name="dataRow">导入的一行</param>
        /// <returns>药品入库临时表</returns>
        public InStorage ToInStorage(DataRow dataRow)
        {
            // Builds a draft drug row from an imported DataRow. Text columns are read with
            // ToString(), which turns a database null into empty text. Count and Price go through
            // int.Parse and float.Parse, so an empty or null value in either throws.
            InStorage inStorage = new InStorage();

            inStorage.BarCode = dataRow["BarCode"].ToString();
            inStorage.ChsCode = dataRow["ChsCode"].ToString();
            inStorage.Count = int.Parse(dataRow["Count"].ToString());
            inStorage.LicenseTitle = dataRow["LicenseTitle"].ToString();
            inStorage.Name = dataRow["Name"].ToString();
            inStorage.Price = float.Parse(dataRow["Price"].ToString());
            inStorage.Standards = dataRow["Standards"].ToString();
            inStorage.SupplyFactoryCode = dataRow["SupplyFactoryCode"].ToString();
            inStorage.TypeCode = dataRow["TypeCode"].ToString();
            inStorage.UnitCode = dataRow["UnitCode"].ToString();
            inStorage.DrugFormCode = dataRow["DrugFormCode"].ToString();
            inStorage.ProductionFactoryCode = dataRow["ProductionFactoryCode"].ToString();
            // Production date, effective date and batch number always start as placeholders:
            // DEFAULT_DATE and an empty string. They are meant to be filled in later on the draft.
            inStorage.ProductionDate = DateTime.Parse(DEFAULT_DATE);
            // An empty InDate, or a column holding null, falls back to DEFAULT_DATE. `|` evaluates
            // both sides.
            if (dataRow["InDate"] == null | dataRow["InDate"].ToString() == "")
            {
                inStorage.InDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                // A non-empty InDate must be text DateTime.Parse accepts; a DBNull value never
                // reaches here, because its ToString() is empty and the test above catches it.
                inStorage.InDate = DateTime.Parse(dataRow["InDate"].ToString());
            }
            inStorage.EffectiveDate = DateTime.Parse(DEFAULT_DATE);
            inStorage.BatchNumber = "";
            // Worker is the last field set; no InStorageID is assigned in this converter.
            inStorage.Worker = dataRow["Worker"].ToString();
            return inStorage;
        }

        /// <summary>
        /// 将中药药入库临时表一行转成药品入库临时表
        /// </summary>
        /// <param name="dataRow">导入的一行</param>
        /// <returns>药品入库临时表</returns>
        public InChsStorage ToInChsStorage(DataRow dataRow)
        {
            // Chs version of ToInStorage: keyed by ChsMdcID, with ProductionAreaCode instead of
            // the drug factory and licence fields, and with no production date, effective date or
            // batch number. Count and Price must parse, as in ToInStorage.
            InChsStorage inChsStorage = new InChsStorage();

            inChsStorage.ChsMdcID = dataRow["ChsMdcID"].ToString();
            inChsStorage.ChsCode = dataRow["ChsCode"].ToString();
            inChsStorage.Count = int.Parse(dataRow["Count"].ToString());
            inChsStorage.Name = dataRow["Name"].ToString();
            inChsStorage.Price = float.Parse(dataRow["Price"].ToString());
            inChsStorage.Standards = dataRow["Standards"].ToString();
            inChsStorage.SupplyFactoryCode = dataRow["SupplyFactoryCode"].ToString();
            inChsStorage.TypeCode = dataRow["TypeCode"].ToString();
            inChsStorage.UnitCode = dataRow["UnitCode"].ToString();
            inChsStorage.ProductionAreaCode = dataRow["ProductionAreaCode"].ToString();
            // Empty InDate falls back to DEFAULT_DATE, as in ToInStorage.
            if (dataRow["InDate"] == null | dataRow["InDate"].ToString() == "")
            {
                inChsStorage.InDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                inChsStorage.InDate = DateTime.Parse(dataRow["InDate"].ToString());
            }
            inChsStorage.Worker = dataRow["Worker"].ToString();
            return inChsStorage;
        }

        /// <summary>
        /// 把药品入库临时表的一行转成药品库存
        /// </summary>
        /// <param name="dataRow">药品入菜陈临时表的一行</param>
        /// <returns>药品库存</returns>
        public MdcRoom ToMdcRoom(DataGridViewRow dataRow)
        {
            // Builds a new drug stock record from a grid row. Descriptive fields are copied and
            // every stock setting is reset: no discount, no fraction selling, not marked
            // unsellable, and 0 for FractionBase and both storage limits. The row's count and
            // price are placed on the batch by ToMdcBatch, not here.
            MdcRoom mdcRoom = new MdcRoom();
            mdcRoom.BarCode = dataRow.Cells["BarCode"].Value.ToString();
            mdcRoom.ChsCode = dataRow.Cells["ChsCode"].Value.ToString();
            mdcRoom.Discount = 0;
            mdcRoom.FractionBase = 0;
            mdcRoom.IsDiscount = false;
            mdcRoom.IsFraction = false;
            mdcRoom.IsUnSell = false;
            mdcRoom.LicenseTitle = dataRow.Cells["LicenseTitle"].Value.ToString();
            mdcRoom.MaxStorage = 0;
            mdcRoom.MinStorage = 0;
            mdcRoom.Name = dataRow.Cells["Name"].Value.ToString();
            mdcRoom.ProductionFactoryCode = dataRow.Cells["ProductionFactoryCode"].Value.ToString();
            mdcRoom.Standards = dataRow.Cells["Standards"].Value.ToString();
            mdcRoom.TypeCode = dataRow.Cells["TypeCode"].Value.ToString();
            mdcRoom.UnitCode = dataRow.Cells["UnitCode"].Value.ToString();
            mdcRoom.DrugFormCode = dataRow.Cells["DrugFormCode"].Value.ToString();
            return mdcRoom;
        }

        /// <summary>
        /// 通过条码查找药品库存
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public MdcRoomView GetMdcRoomView(string barCode)
        {
            // Fetches the stock view for one barcode through GetMdcRoomByCode on mdcRoomBLL.
            return mdcRoomBLL.GetMdcRoomByCode(barCode);
        }

        /// <summary>
        /// 通过条码查找药品批次表
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public MdcBatchView GetMdcBatchView(string barCode)
        {
            // Fetches the batch view for one barcode from mdcBatchBLL.
            return mdcBatchBLL.GetMdcBatchView(barCode);
        }

        /// <summary>
        /// 把药品入库临时的一行转成药品库存
        /// </summary>
        /// <param name="inStorageView">药品入菜陈临时表的一行</param>
        /// <returns>药品库存</returns>
        public MdcRoom ToMdcRoom(InStorageView inStorageView)
        {
            // View overload of ToMdcRoom with the same zero and false settings; fields come
            // straight from the view with no conversion.
            MdcRoom mdcRoom = new MdcRoom();
            mdcRoom.BarCode = inStorageView.BarCode;
            mdcRoom.ChsCode = inStorageView.ChsCode;
            mdcRoom.Discount = 0;
            mdcRoom.FractionBase = 0;
            mdcRoom.IsDiscount = false;
            mdcRoom.IsFraction = false;
            mdcRoom.IsUnSell = false;
            mdcRoom.LicenseTitle = inStorageView.LicenseTitle;
            mdcRoom.MaxStorage = 0;
            mdcRoom.MinStorage = 0;
            mdcRoom.Name = inStorageView.Name;
            mdcRoom.ProductionFactoryCode = inStorageView.ProductionFactoryCode;
            mdcRoom.Standards = inStorageView.Standards;
            mdcRoom.TypeCode = inStorageView.TypeCode;
            mdcRoom.UnitCode = inStorageView.UnitCode;
            mdcRoom.DrugFormCode = inStorageView.DrugFormCode;
            return mdcRoom;
        }

        /// <summary>
        /// 把药品入库临时表的一行转成药品批次
        /// </summary>
        /// <param name="dataRow">药品入菜陈临时表的一行</param>
        /// <returns>药品批次</returns>
        public MdcBatch ToMdcBatch(DataGridViewRow dataRow)
        {
            // Builds a batch from a grid row. Empty Count or Price cells are skipped rather than
            // parsed, which leaves those members at their defaults. The date cells accept either
            // an empty value or 0001-01-01 as a placeholder.
            MdcBatch mdcBatch = new MdcBatch();
            // BarCode is set first because OutPrice and PriceCode below are looked up by it;
            // moving those lookups above this line would query with an unset barcode.
            mdcBatch.BarCode = dataRow.Cells["BarCode"].Value.ToString();
            mdcBatch.BatchNumber = dataRow.Cells["BatchNumber"].Value.ToString();
            // Count and InCount are parsed from the same cell in two separate checks, so a batch
            // starts with its current count equal to the amount received; a Count cell of "20"
            // sets both to 20.
            if (dataRow.Cells["Count"].Value.ToString() != "")
            {
                mdcBatch.Count = int.Parse(dataRow.Cells["Count"].Value.ToString());
            }
            // Both an empty cell and "0001-01-01", the text of an unset DateTime, map to
            // DEFAULT_DATE.
            if ((dataRow.Cells["EffectiveDate"].Value.ToString() == "") | (dataRow.Cells["EffectiveDate"].Value.ToString() == "0001-01-01"))
            {
                mdcBatch.EffectiveDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                mdcBatch.EffectiveDate = DateTime.Parse(dataRow.Cells["EffectiveDate"].Value.ToString());
            }
            if (dataRow.Cells["Count"].Value.ToString() != "")
            {
                mdcBatch.InCount = int.Parse(dataRow.Cells["Count"].Value.ToString());
            }
            // An empty Price leaves InPrice at its default; anything else must parse as a float in
            // the current culture.
            if (dataRow.Cells["Price"].Value.ToString() != "")
            {
                mdcBatch.InPrice = float.Parse(dataRow.Cells["Price"].Value.ToString());
            }
            // The batch's stock-in date is always today, never a date from the row.
            mdcBatch.InStorageDate = DateTime.Now.Date;
            // Outgoing price and price code are not in the row. Both are read from the batch
            // business object for this barcode at conversion time, so each conversion makes two
            // extra lookups.
            mdcBatch.OutPrice = mdcBatchBLL.GetOutPrice(mdcBatch.BarCode);
            mdcBatch.PriceCode = mdcBatchBLL.GetPriceCode(mdcBatch.BarCode);
            if ((dataRow.Cells["ProductionDate"].Value.ToString() == "") | (dataRow.Cells["ProductionDate"].Value.ToString() == "0001-01-01"))
            {
                mdcBatch.ProductionDate = DateTime.Parse(DEFAULT_DATE);
            }
            else
            {
                mdcBatch.ProductionDate = DateTime.Parse(dataRow.Cells["ProductionDate"].Value.ToString());
            }
            // Supplier code is copied as text; the row's name, standards and type fields are not
            // part of the batch.
            mdcBatch.SupplyFactoryCode = dataRow.Cells["SupplyFactoryCode"].Value.ToString();
            return mdcBatch;
        }

        /// <summary>
        /// 把药品入库临时表的一行转成药品批次
        /// </summary>
        /// <param name="inStorageView">药品入菜陈临时表的一行</param>
        /// <returns>药品批次</returns>
        public MdcBatch ToMdcBatch(InStorageView inStorageView)
        {
            // View version of ToMdcBatch. Dates are copied as they are, with no DEFAULT_DATE
            // mapping, so the view must already hold valid dates.
            MdcBatch mdcBatch = new MdcBatch();
            // BarCode again comes first because the two price lookups below are keyed on it.
            mdcBatch.BarCode = inStorageView.BarCode;
            mdcBatch.BatchNumber = inStorageView.BatchNumber;
            // Count and InCount both take the view's Count, so a new batch starts with current and
            // received counts equal.
            mdcBatch.Count = inStorageView.Count;
            mdcBatch.EffectiveDate = inStorageView.EffectiveDate;
            mdcBatch.InCount = inStorageView.Count;
            mdcBatch.InPrice = inStorageView.Price;
            // Today's date, as in the grid overload.
            mdcBatch.InStorageDate = DateTime.Now.Date;
            mdcBatch.OutPrice = mdcBatchBLL.GetOutPrice(mdcBatch.BarCode);
            mdcBatch.PriceCode = mdcBatchBLL.GetPriceCode(mdcBatch.BarCode);
            mdcBatch.ProductionDate = inStorageView.ProductionDate;
            mdcBatch.SupplyFactoryCode = inStorageView.SupplyFactoryCode;
            return mdcBatch;
        }

        /// <summary>
        /// 把中药药入库临时表的一行转成中药库存
        /// </summary>
        /// <param name="dataRow">药品入菜陈临时表的一行</param>
        /// <returns>药品库存</returns>
        public MdcChsRoom ToMdcChsRoom(DataGridViewRow dataRow)
        {
            // Chs stock record from a grid row. ID takes the ChsMdcID cell, the same key
            // IsMdcChsRoomExistID and GetMdcChsRoomView look up by. All discount, fraction, unsell
            // and limit settings start at zero or false.
            MdcChsRoom mdcChsRoom = new MdcChsRoom();
            mdcChsRoom.ID = dataRow.Cells["ChsMdcID"].Value.ToString();
            mdcChsRoom.ChsCode = dataRow.Cells["ChsCode"].Value.ToString();
            mdcChsRoom.Discount = 0;
            mdcChsRoom.FractionBase = 0;
            mdcChsRoom.IsDiscount = false;
            mdcChsRoom.IsFraction = false;
            mdcChsRoom.IsUnSell = false;
            mdcChsRoom.MaxStorage = 0;
            mdcChsRoom.MinStorage = 0;
            mdcChsRoom.Name = dataRow.Cells["Name"].Value.ToString();
            mdcChsRoom.ProductionAreaCode = dataRow.Cells["ProductionAreaCode"].Value.ToString();
            mdcChsRoom.Standards = dataRow.Cells["Standards"].Value.ToString();
            mdcChsRoom.TypeCode = dataRow.Cells["TypeCode"].Value.ToString();
            mdcChsRoom.UnitCode = dataRow.Cells["UnitCode"].Value.ToString();
            return mdcChsRoom;
        }

        /// <summary>
        /// 通过ID查找中药库存
        /// </summary>
        /// <param name="id">中药ID</param>
        /// <returns></returns>
        public MdcChsRoomView GetMdcChsRoomView(string id)
        {
            // Passes the Chs ID to GetMdcChsRoomByCode and returns its view.
            return mdcChsRoomBLL.GetMdcChsRoomByCode(id);
        }

        /// <summary>
        /// 通过ID查找中药批次表
        /// </summary>
        /// <param name="id">中药ID</param>
        /// <returns></returns>
        public MdcChsBatchView GetMdcChsBatchView(string id)
        {
            // Returns the Chs batch view for the given ID from mdcChsBatchBLL.
            return mdcChsBatchBLL.GetMdcChsBatchView(id);
        }


        /// <summary>
        /// 把中药药入库临时的一行转成中药库存
        /// </summary>
        /// <param name="inChsStorageView">药品入菜陈临时表的一行</param>
        /// <returns>药品库存</returns>
        public MdcChsRoom ToMdcChsRoom(InChsStorageView inChsStorageView)
        {
            // View overload of ToMdcChsRoom with the same defaults; fields are copied without
            // conversion.
            MdcChsRoom mdcChsRoom = new MdcChsRoom();
            mdcChsRoom.ID = inChsStorageView.ChsMdcID;
            mdcChsRoom.ChsCode = inChsStorageView.ChsCode;
            mdcChsRoom.Discount = 0;
            mdcChsRoom.FractionBase = 0;
            mdcChsRoom.IsDiscount = false;
            mdcChsRoom.IsFraction = false;
            mdcChsRoom.IsUnSell = false;
            mdcChsRoom.MaxStorage = 0;
            mdcChsRoom.MinStorage = 0;
            mdcChsRoom.Name = inChsStorageView.Name;
            mdcChsRoom.ProductionAreaCode = inChsStorageView.ProductionAreaCode;
            mdcChsRoom.Standards = inChsStorageView.Standards;
            mdcChsRoom.TypeCode = inChsStorageView.TypeCode;
            mdcChsRoom.UnitCode = inChsStorageView.UnitCode;
            return mdcChsRoom;
        }

        /// <summary>
        /// 把中药药入库临时表的一行转成中药批次
        /// </summary>
        /// <param name="dataRow">中药药入菜陈临时表的一行</param>
        /// <returns>药品批次</returns>
        public MdcChsBatch ToMdcChsBatch(DataGridViewRow dataRow)
        {
            // Chs batch from a grid row, keyed by the ChsMdcID cell. It carries no barcode, no
            // batch number and no dates apart from the stock-in date.
            MdcChsBatch mdcChsBatch = new MdcChsBatch();
            // ID is assigned before the price lookups below, which read it.
            mdcChsBatch.ID = dataRow.Cells["ChsMdcID"].Value.ToString();
            // Unlike ToMdcBatch, one check sets both Count and InCount, so an empty Count cell
            // leaves both at their defaults together.
            if (dataRow.Cells["Count"].Value.ToString() != "")
            {
                mdcChsBatch.Count = int.Parse(dataRow.Cells["Count"].Value.ToString());
                mdcChsBatch.InCount = int.Parse(dataRow.Cells["Count"].Value.ToString());
            }
            if (dataRow.Cells["Price"].Value.ToString() != "")
            {
                mdcChsBatch.InPrice = float.Parse(dataRow.Cells["Price"].Value.ToString());
            }
            mdcChsBatch.InStorageDate = DateTime.Now.Date;
            // OutPrice and PriceCode come from the Chs batch object by ID, one lookup each.
            mdcChsBatch.OutPrice = mdcChsBatchBLL.GetOutPrice(mdcChsBatch.ID);
            mdcChsBatch.PriceCode = mdcChsBatchBLL.GetPriceCode(mdcChsBatch.ID);
            mdcChsBatch.SupplyFactoryCode = dataRow.Cells["SupplyFactoryCode"].Value.ToString();
            return mdcChsBatch;
        }

        /// <summary>
        /// 把中药药入库临时表的一行转成中药批次
        /// </summary>
        /// <param name="inChsStorageView">中药药入菜陈临时表的一行</param>
        /// <returns>药品批次</returns>
        public MdcChsBatch ToMdcChsBatch(InChsStorageView inChsStorageView)
        {
            // View overload of ToMdcChsBatch: values are copied straight across, ID is set first
            // so the price lookups can use it, and the stock-in date is today.
            MdcChsBatch mdcChsBatch = new MdcChsBatch();
            mdcChsBatch.ID = inChsStorageView.ChsMdcID;
            mdcChsBatch.Count = inChsStorageView.Count;
            mdcChsBatch.InCount = inChsStorageView.Count;
            mdcChsBatch.InPrice = inChsStorageView.Price;
            mdcChsBatch.InStorageDate = DateTime.Now.Date;
            mdcChsBatch.OutPrice = mdcChsBatchBLL.GetOutPrice(mdcChsBatch.ID);
            mdcChsBatch.PriceCode = mdcChsBatchBLL.GetPriceCode(mdcChsBatch.ID);
            mdcChsBatch.SupplyFactoryCode = inChsStorageView.SupplyFactoryCode;
            return mdcChsBatch;
        }

        /// <summary>
        /// 删除暂存一个药品
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <param name="name">药品名</param>
        /// <param name="id">药品入库ID</param>
        /// <returns></returns>
        public int DeleteInStorage(string barCode, string name, string id)
        {
            // Deletes one draft drug item, identified by barcode and name within a stock-in ID;
            // all three values go to inStorageBll unchanged.
            return inStorageBll.Delete(barCode, name, id);
        }

        /// <summary>
        /// 通过药品入库表ID查找药品入库临时表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetInStorage(string id)
        {
            // Draft drug rows for one stock-in ID.
            return inStorageBll.GetInStorage(id);
        }

        /// <summary>
        /// 通过药品入库表ID查找药品入库临时表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetInStorage(string typeCode, string id)
        {
            // The same draft read, also narrowed by typeCode; both arguments are passed unchanged.
            return inStorageBll.GetInStorage(typeCode, id);
        }

        /// <summary>
        /// 查找药品入库临时表中的是否已经存在
        /// </summary>
        /// <param name="name">药品名查找</param>
        /// <param name="id">药品入库ID</param>
        /// <returns>存在为真</returns>
        public bool IsInStorageExistName(string barCode, string name, string id)
        {
            // Existence check on the draft by barcode, name and stock-in ID, answered entirely by
            // inStorageBll.
            return inStorageBll.IsExistName(barCode, name, id);
        }

        /// <summary>
        /// 更新药品入库临时表
        /// </summary>
        /// <param name="inStorage">药品入库临时表对象</param>
        /// <returns>影响行数</returns>
        public int UpdateInStorage(InStorage inStorage)
        {
            // Updates a draft drug row from the object alone; the four-argument overload further
            // down also passes the stock-in ID, barcode and name separately.
            return inStorageBll.Update(inStorage);
        }

        /// <summary>
        /// 增加药品入库临时表对象
        /// </summary>
        /// <param name="inStorage">药品入库临时表对象</param>
        /// <returns>影响行数</returns>
        public int InsertInStorage(InStorage inStorage)
        {
            // Adds one draft drug row and returns the business layer's row count.
            return inStorageBll.Insert(inStorage);
        }

        /// <summary>
        /// 查找药品入库计划表
        /// </summary>
        /// <returns>药品入库计划表</returns>
        public DataTable GetInterPlan()
        {
            // Returns the drug plan table from interPlanBLL with no filter.
            return interPlanBLL.GetInterPlan();
        }

        /// <summary>
        /// 查找中药入库计划表
        /// </summary>
        /// <returns>中药入库计划表</returns>
        public DataTable GetInterChsPlan()
        {
            // Chs counterpart of GetInterPlan, read from interChsPlanBLL.
            return interChsPlanBLL.GetInterChsPlan();
        }

        /// <summary>
        /// 通过药品批次删除药品批次
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns>影响行数</returns>
        public int InStorageDeleteMdcBatch(string barCode)
        {
            // Calls InStorageDelete on the batch object for one barcode and returns its row count.
            return mdcBatchBLL.InStorageDelete(barCode);
        }

        /// <summary>
        /// 通过中药药批次删除中药药批次
        /// </summary>
        /// <param name="id">条码</param>
        /// <returns>影响行数</returns>
        public int InstorageDeleteChsBatch(string id)
        {
            // Chs batch counterpart, keyed by the same ID string that ToMdcChsBatch stores in
            // MdcChsBatch.ID.
            return mdcChsBatchBLL.InStorageDelete(id);
        }

        /// <summary>
        /// 添加药品批次
        /// </summary>
        /// <param name="mdcBatch">药品批次</param>
        /// <returns></returns>
        public int IntertMdcBatch(MdcBatch mdcBatch)
        {
            // Inserts a drug batch, such as one built by ToMdcBatch, and returns the business
            // layer's result.
            return mdcBatchBLL.Insert(mdcBatch);
        }

        /// <summary>
        /// 添加中药批次
        /// </summary>
        /// <param name="mdcChsBatch">中药批次</param>
        /// <returns></returns>
        public int IntertMdcChsBatch(MdcChsBatch mdcChsBatch)
        {
            // Inserts a Chs batch, for example one from ToMdcChsBatch.
            return mdcChsBatchBLL.Insert(mdcChsBatch);
        }

        /// <summary>
        /// 查找药品库存
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public bool IsMdcRoomExistBarCode(string barCode)
        {
            // Barcode existence check on drug stock; the result lets a caller choose between
            // InsertMdcRoom and the update methods below.
            return mdcRoomBLL.IsExistBarCode(barCode);
        }

        /// <summary>
        /// 更新药品库存
        /// </summary>
        /// <param name="mdcRoom">药品库存对象</param>
        /// <returns>影响行数</returns>
        public int UpdateMdcRoomInfo(MdcRoom mdcRoom)
        {
            // UpdateInfo and Update are separate business-layer calls taking the same MdcRoom
            // object; this facade adds nothing to either and returns each row count.
            return mdcRoomBLL.UpdateInfo(mdcRoom);
        }

        /// <summary>
        /// 更新药品库存库存
        /// </summary>
        /// <param name="mdcRoom">药品库存对象</param>
        /// <returns>影响行数</returns>
        public int UpdateMdcRoom(MdcRoom mdcRoom)
        {
            // Forwards to mdcRoomBLL.Update, the second of the two update paths.
            return mdcRoomBLL.Update(mdcRoom);
        }

        /// <summary>
        /// 增加药品库存
        /// </summary>
        /// <param name="mdcRoom">药品库存对象</param>
        /// <returns>影响行数</returns>
        public int InsertMdcRoom(MdcRoom mdcRoom)
        {
            // Adds a drug stock record, such as one built by ToMdcRoom.
            return mdcRoomBLL.Insert(mdcRoom);
        }

        /// <summary>
        /// 查找中药库存
        /// </summary>
        /// <param name="id">中药ID</param>
        /// <returns></returns>
        public bool IsMdcChsRoomExistID(string id)
        {
            // ID existence check on Chs stock; the ID is the one ToMdcChsRoom stores from
            // ChsMdcID.
            return mdcChsRoomBLL.IsExistID(id);
        }

        /// <summary>
        /// 更新药品库存
        /// </summary>
        /// <param name="mdcRoom">药品库存对象</param>
        /// <returns>影响行数</returns>
        public int UpdateMdcChsRoomInfo(MdcChsRoom mdcRoom)
        {
            // Chs twin of UpdateMdcRoomInfo, forwarded to mdcChsRoomBLL.UpdateInfo.
            return mdcChsRoomBLL.UpdateInfo(mdcRoom);
        }

        /// <summary>
        /// 更新药品库存库存
        /// </summary>
        /// <param name="mdcRoom">药品库存对象</param>
        /// <returns>影响行数</returns>
        public int UpdateMdcChsRoom(MdcChsRoom mdcRoom)
        {
            // Chs twin of UpdateMdcRoom, forwarded to mdcChsRoomBLL.Update.
            return mdcChsRoomBLL.Update(mdcRoom);
        }

        /// <summary>
        /// 查找下一个库存ID
        /// </summary>
        /// <returns>下一个库存ID</returns>
        public int GetNewMdcChsRoomID()
        {
            // Returns the integer the Chs stock object gives as the next ID; the converters in
            // this class take IDs from the row and do not call this.
            return mdcChsRoomBLL.GetNewID();
        }

        /// <summary>
        /// 增加药品库存
        /// </summary>
        /// <param name="mdcRoom">药品库存对象</param>
        /// <returns>影响行数</returns>
        public int InsertMdcChsRoom(MdcChsRoom mdcRoom)
        {
            // Adds a Chs stock record and returns the row count.
            return mdcChsRoomBLL.Insert(mdcRoom);
        }
        /// <summary>
        /// 删除暂存一个药品
        /// </summary>
        /// <param name="chsMdcID">暂存ID</param>
        /// <param name="name">药品名</param>
        /// <param name="id">药品入库ID</param>
        /// <returns></returns>
        public int DeleteInChsStorage(string chsMdcID, string name, string id)
        {
            // Deletes one draft Chs item by ChsMdcID and name within a stock-in ID.
            return inChsStorageBll.Delete(chsMdcID, name, id);
        }

        /// <summary>
        /// 查找药品入库临时表中的是否已经存在
        /// </summary>
        /// <param name="chsMdcID">暂存ID</param>
        /// <param name="name">药品名查找</param>
        /// <param name="id">药品入库ID</param>
        /// <returns>存在为真</returns>
        public bool IsInChsStorageExistName(string chsMdcID, string name, string id)
        {
            // Draft existence check by ChsMdcID, name and stock-in ID, answered by
            // inChsStorageBll.
            return inChsStorageBll.IsExistName(chsMdcID, name, id);
        }

        /// <summary>
        /// 更新药品入库临时表
        /// </summary>
        /// <param name="inChsStorage">药品入库临时表对象</param>
        /// <returns>影响行数</returns>
        public int UpdateInChsStorage(InChsStorage inChsStorage)
        {
            // Updates a draft Chs row from the object alone; the four-argument overload below is
            // the keyed form.
            return inChsStorageBll.Update(inChsStorage);
        }

        /// <summary>
        /// 更新药品入库临时表
        /// </summary>
        /// <param name="inStorage">药品入库临时表对象</param>
        /// <returns>影响行数</returns>
        public int UpdateInStorage(InStorage inStorage, string inStorageID, string barCode, string name)
        {
            // Passes the stock-in ID, barcode and name alongside the new values, in that order, to
            // inStorageBll.Update.
            return inStorageBll.Update(inStorage, inStorageID, barCode, name);
        }

        /// <summary>
        /// 更新药品入库临时表
        /// </summary>
        /// <param name="inChsStorage">药品入库临时表对象</param>
        /// <returns>影响行数</returns>
        public int UpdateInChsStorage(InChsStorage inChsStorage, string inStorageID, string chsMdcID, string name)
        {
            // Chs keyed update: the stock-in ID, ChsMdcID and name go alongside the new values, in
            // that order.
            return inChsStorageBll.Update(inChsStorage, inStorageID, chsMdcID, name);
        }
        
        /// <summary>
        /// 增加药品入库临时表对象
        /// </summary>
        /// <param name="inChsStorage">药品入库临时表对象</param>
        /// <returns>影响行数</returns>
        public int InsertInChsStorage(InChsStorage inChsStorage)
        {
            // Adds one draft Chs row and returns the row count.
            return inChsStorageBll.Insert(inChsStorage);
        }

        /// <summary>
        /// 通过药品入库表ID查找药品入库临时表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetInChsStorage(string id)
        {
            // Draft Chs rows for one stock-in ID.
            return inChsStorageBll.GetInChsStorage(id);
        }

        /// <summary>
        /// 通过药品入库表ID查找药品入库临时表
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataTable GetInChsStorage(string typeCode, string id)
        {
            // Draft Chs rows narrowed by typeCode as well as ID.
            return inChsStorageBll.GetInChsStorage(typeCode, id);
        }

        /// <summary>
        /// 查找中药入库流水帐
        /// </summary>
        /// <param name="id">中药ID</param>
        /// <param name="inDate">入库时间</param>
        /// <returns></returns>
        public bool IsPlanInChsStore(string id, DateTime inDate)
        {
            // Both Chs history checks take a key and a date: this one calls IsPlanInStore, the
            // next calls IsInStore, and each returns the business layer's answer unchanged.
            return inChsStorageHistoryBLL.IsPlanInStore(id, inDate);
        }

        /// <summary>
        /// 查找中药入库流水帐
        /// </summary>
        /// <param name="chsMdcID">中药ID</param>
        /// <param name="inDate">入库时间</param>
        /// <returns></returns>
        public bool IsInChsStoreHistory(string chsMdcID, DateTime inDate)
        {
            return inChsStorageHistoryBLL.IsInStore(chsMdcID, inDate);
        }

        /// <summary>
        /// 增加中药入库流水帐
        /// </summary>
        /// <param name="inChsStorage">中药入库流水帐对象</param>
        /// <returns>影响行数</returns>
        public int InsertInChsStorageHistory(InChsStorageHistory inChsStorage)
        {
            // Writes one Chs history record, such as one from ToInChsStorageHistory.
            return inChsStorageHistoryBLL.Insert(inChsStorage);
        }

        /// <summary>
        /// 查找药品入库流水帐
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <param name="inDate">入库时间</param>
        /// <returns></returns>
        public bool IsPlanInStore(string barCode, DateTime inDate)
        {
            // Drug history checks by barcode and date, mirroring the two Chs checks above.
            return inStorageHistoryBLL.IsPlanInStore(barCode, inDate);
        }

        /// <summary>
        /// 查找药品入库流水帐
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <param name="inDate">入库时间</param>
        /// <returns></returns>
        public bool IsInStoreHistory(string barCode, DateTime inDate)
        {
            return inStorageHistoryBLL.IsInStore(barCode, inDate);
        }

        /// <summary>
        /// 增加药品入库流水帐
        /// </summary>
        /// <param name="inStorage">药品入库流水帐对象</param>
        /// <returns>影响行数</returns>
        public int InsertInStorageHistory(InStorageHistory inStorage)
        {
            // Writes one drug history record, such as one from ToInStorageHistory.
            return inStorageHistoryBLL.Insert(inStorage);
        }
        /// <summary>
        /// 通过多种条件查询药品入库表
        /// </summary>
        /// <param name="chsCode">药品编码</param>
        /// <param name="id">药品入库ID</param>
        /// <returns>DataTable</returns>
        public DataTable GetInStorageByChsCode(string chsCode, string id)
        {
            // Draft drug rows by code within one stock-in ID; the code gets a leading "%" when
            // ChsCodeLike is on, and the id is passed as given.
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            return inStorageBll.GetInStorageByChsCode(chsCode, id);
        }

        /// <summary>
        /// 通过多种条件查询中药药入库表
        /// </summary>
        /// <param name="chsCode">中药药编码</param>
        /// <param name="id">中药药入库ID</param>
        /// <returns>DataTable</returns>
        public DataTable GetInChsStorageByChsCode(string chsCode, string id)
        {
            if (SysDispositionFCD.ChsCodeLike)
            {
                chsCode = "%" + chsCode;
            }
            // Chs draft search through GetInChsStorageByCode; only the code, not the id, receives
            // the ChsCodeLike prefix.
            return inChsStorageBll.GetInChsStorageByCode(chsCode, id);
        }

        /// <summary>
        /// 查找一个新的自编条码
        /// </summary>
        /// <param name="length">长度</param>
        /// <param name="preHead">前缀</param>
        /// <returns>自编条码</returns>
        public string GetNewSysBarCode(int length, string preHead)
        {
            // The length and prefix go to GetMaxSysBarCode unchanged, and its result is returned
            // as the new barcode with no further formatting here.
            return mdcRoomBLL.GetMaxSysBarCode(length, preHead);
        }

        /// <summary>
        /// 按入库日期查找药品入库流水帐
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <returns></returns>
        public DataTable GetInStorageHistory(DateTime start, DateTime end)
        {
            // The WHERE text starts as a single-day match. start.Date is inserted with
            // string.Format, so it appears as the current culture's default date-and-time text,
            // midnight time included; records stamped with DateTime.Now.Date by the converters
            // match it exactly.
            string where = string.Format("where InStorageDate='{0}'", start.Date);
            // When the days differ, the clause switches to an inclusive range. For example a start
            // on the 5th and an end on the 7th gives InStorageDate from the 5th to the 7th, both
            // at midnight, which covers all three days' midnight-stamped records. Times of day on
            // the inputs are dropped by .Date either way.
            if (start.Date != end.Date)
            {
                where = string.Format("where InStorageDate>='{0}' and  InStorageDate<='{1}'", start.Date, end.Date);
            }
            // The finished clause, WHERE keyword included, goes to FindInStorage as text.
            return inStorageHistoryBLL.FindInStorage(where);
        }

        /// <summary>
        /// 按入库日期和类别查找药品入库流水帐
        /// </summary>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        /// <param name="typeCode">类别编码</param>
        /// <returns></returns>
        public DataTable GetInStorageHistory(DateTime start, DateTime end, string typeCode)
        {
            // Same date clause as the two-argument overload, followed by TypeCode with its quotes
            // doubled by EscapeSql.
            string where = string.Format("where InStorageDate='{0}'", start.Date);
            if (start.Date != end.Date)
            {
                where = string.Format("where InStorageDate>='{0}' and  InStorageDate<='{1}'", start.Date, end.Date);
            }
            where += string.Format(" and TypeCode='{0}'", EscapeSql(typeCode));
            // With a typeCode of A'1 the clause ends in and TypeCode='A''1'; a null typeCode
            // becomes TypeCode=''.
            return inStorageHistoryBLL.FindInStorage(where);
        }

        /// <summary>
        /// 按入库日期和条码查找药品入库流水帐
        /// </summary>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public DataTable GetInStorageHistoryByBarCode(DateTime start, DateTime end, string barCode)
        {
            // Date clause as above, narrowed to an exact barcode match; the barcode is escaped
            // with EscapeSql before it is placed in quotes.
            string where = string.Format("where InStorageDate='{0}'", start.Date);
            if (start.Date != end.Date)
            {
                where = string.Format("where InStorageDate>='{0}' and  InStorageDate<='{1}'", start.Date, end.Date);
            }
            where += string.Format(" and BarCode='{0}'", EscapeSql(barCode));
            return inStorageHistoryBLL.FindInStorage(where);
        }

        /// <summary>
        /// 按入库日期和药品编码查找药品入库流水帐
        /// </summary>
        /// <param name="chsCode">药品编码</param>
        /// <returns></returns>
        public DataTable GetInStorageHistoryByChsCode(DateTime start, DateTime end, string chsCode)
        {
            // Builds its own pattern rather than using ChsCodeLike: the code is escaped and
            // followed by "%", so "AB" gives ChsCode like 'AB%', which matches only at the start
            // of the code. EscapeSql handles only quotes, so a % or _ inside the code still acts
            // as a LIKE wildcard.
            string where = string.Format("where InStorageDate='{0}'", start.Date);
            if (start.Date != end.Date)
            {
                where = string.Format("where InStorageDate>='{0}' and  InStorageDate<='{1}'", start.Date, end.Date);
            }
            where += string.Format(" and ChsCode like '{0}%'", EscapeSql(chsCode));
            // Passes the combined date and code clause to the same FindInStorage call the other
            // history queries use.
            return inStorageHistoryBLL.FindInStorage(where);
        }
        #endregion
        
    }
}
