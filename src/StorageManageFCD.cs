/*
 * Passes the forms' requests for stock rooms, batches, prices, price tags, in-storage history,
 * in-vouchers and retail records to business-layer objects, and returns their DataTables, row
 * counts, flags or view objects. Each instance creates its own fifteen BLL objects, and every
 * method reads or writes only through them. The static SysDispositionFCD.ChsCodeLike setting is
 * read at call time to decide whether code look-ups get a "%" prefix. A few methods run steps in a
 * set order: room deletion clears in-storage history first, and the scrap batch methods read an
 * existing batch before inserting or merging.
 */
using System.Data;
using CalmeVik.GBMMS.Model;
using CalmeVik.GBMMS.BLL;

namespace CalmeVik.GBMMS.Facade
{
	/// <summary>
	/// Facade that forms call for stock, batch, price, price tag, voucher and sales data. Names
	/// with "Chs" or "Z" use the herbal tables, and names with "X" or no marker use the packaged
	/// tables; but "ByChs" and "ByChsCode" mean a look-up by pinyin code, the GetPriceInfo
	/// methods are herbal, and GetMdcInVouchers picks the table by the voucher id. Each method
	/// hands off to one BLL object, apart from the few that shape input or combine steps.
	/// </summary>
	public class StorageManageFCD
	{
		/// <summary>
		/// Like most members here, this returns the BLL's int result unchanged, so its meaning
		/// (such as rows affected) is set by the BLL.
		/// </summary>
		public int InsertMdcChsPriceTag(MdcChsPriceTag mdcPriceTag)
		{
			return this.mdcChsPriceTagBLL.Insert(mdcPriceTag);
		}

		public int UpdateMdcChsPriceTag(MdcChsPriceTag mdcPriceTag)
		{
			return this.mdcChsPriceTagBLL.Update(mdcPriceTag);
		}

		/// <summary>
		/// The parameterless overload calls the BLL's Delete with no key, unlike the id overload
		/// below, so how much it removes is decided by the BLL.
		/// </summary>
		public int DeleteMdcChsPriceTag()
		{
			return this.mdcChsPriceTagBLL.Delete();
		}

		public int DeleteMdcChsPriceTag(string id)
		{
			return this.mdcChsPriceTagBLL.Delete(id);
		}

		public DataTable GetMdcChsPriceTag(string id)
		{
			return this.mdcChsPriceTagBLL.GetMdcChsPriceTag(id);
		}

		public DataTable GetMdcChsPriceTag()
		{
			return this.mdcChsPriceTagBLL.GetMdcChsPriceTag();
		}

		public int InsertMdcPriceTag(MdcPriceTag mdcPriceTag)
		{
			return this.mdcPriceTagBLL.Insert(mdcPriceTag);
		}

		public int UpdateMdcPriceTag(MdcPriceTag mdcPriceTag)
		{
			return this.mdcPriceTagBLL.Update(mdcPriceTag);
		}

		public int DeleteMdcPriceTag()
		{
			return this.mdcPriceTagBLL.Delete();
		}

		public int DeleteMdcPriceTag(string barCode)
		{
			return this.mdcPriceTagBLL.Delete(barCode);
		}

		public DataTable GetMdcPriceTag(string barCode)
		{
			return this.mdcPriceTagBLL.GetMdcPriceTag(barCode);
		}

		public DataTable GetMdcPriceTag()
		{
			return this.mdcPriceTagBLL.GetMdcPriceTag();
		}

		/// <summary>
		/// Both date-range price queries go to the herbal batch BLL; the "InStr" variant is a
		/// separate BLL query with the same arguments.
		/// </summary>
		public DataTable GetPriceInfoByInStr(System.DateTime start, System.DateTime end)
		{
			return this.mdcChsBatchBLL.GetPriceInfoByInStr(start,end);
		}

		public DataTable GetPriceInfo(System.DateTime start, System.DateTime end)
		{
			return this.mdcChsBatchBLL.GetPriceInfo(start,end);
		}

		public DataTable GetPriceInfo(string id)
		{
			return this.mdcChsBatchBLL.GetPriceInfo(id);
		}

		/// <summary>
		/// When ChsCodeLike is set, a "%" goes in front of the code, so "dg" becomes "%dg";
		/// otherwise the code is passed unchanged. A null code becomes just "%" here, because C#
		/// string concatenation treats null as empty.
		/// </summary>
		public DataTable GetPriceInfoByChs(string chs)
		{
			if (SysDispositionFCD.ChsCodeLike)
			{
				chs = "%" + chs;
			}
			return this.mdcChsBatchBLL.GetPriceInfoByChs(chs);
		}

		public DataTable GetBatchPriceInfoInStr(System.DateTime start, System.DateTime end)
		{
			return this.mdcBatchBLL.GetBatchPriceInfoInStr(start,end);
		}

		public DataTable GetBatchPriceInfo(System.DateTime start, System.DateTime end)
		{
			return this.mdcBatchBLL.GetBatchPriceInfo(start,end);
		}

		/// <summary>
		/// Same "%" prefix rule as GetPriceInfoByChs, applied before the packaged batch BLL is
		/// called.
		/// </summary>
		public DataTable GetBatchPriceInfoByChs(string chs)
		{
			if (SysDispositionFCD.ChsCodeLike)
			{
				chs = "%" + chs;
			}
			return this.mdcBatchBLL.GetBatchPriceInfoByChs(chs);
		}

		public DataTable GetBatchPriceInfo(string barCode)
		{
			return this.mdcBatchBLL.GetBatchPriceInfo(barCode);
		}

		/// <summary>
		/// The caller supplies the edit date here; the overload below fills it in itself.
		/// </summary>
		public int UpdateChsPriceDate(string id, System.DateTime inDate, System.DateTime editDate)
		{
			return this.mdcChsBatchBLL.UpdatePriceDate(id, inDate, editDate);
		}

		public int UpdateChsPriceDate(string id, System.DateTime inDate)
		{
			// DateTime.Now.Date is today in local time with the clock at midnight, so a call made
			// at 15:40 on some day records that day at 00:00.
			return this.mdcChsBatchBLL.UpdatePriceDate(id, inDate, System.DateTime.Now.Date);
		}

		public int UpdatePriceDate(string barCode, System.DateTime inDate, System.DateTime editDate)
		{
			return this.mdcBatchBLL.UpdatePriceDate(barCode, inDate, editDate);
		}

		public int UpdatePriceDate(string barCode, System.DateTime inDate)
		{
			// Packaged counterpart of the overload above, with the same midnight date as the edit
			// date.
			return this.mdcBatchBLL.UpdatePriceDate(barCode, inDate, System.DateTime.Now.Date);
		}

		/// <summary>
		/// The where text goes to the BLL unchanged; this facade neither checks nor escapes it.
		/// </summary>
		public DataTable ToMdcRoomExcel(string where)
		{
			return this.mdcRoomBLL.ToMdcRoomExcel(where);
		}

		public DataTable ToMdcChsRoomExcel(string where)
		{
			return this.mdcChsRoomBLL.ToMdcRoomExcel(where);
		}

		/// <summary>
		/// The herbal history BLL's Update is given a whole room object rather than a batch;
		/// UpdateMdcChsInStorageBatch is the batch overload.
		/// </summary>
		public int UpdateInChsStorageHistory(MdcChsRoom mdcRoom)
		{
			return this.inChsStorageHistoryBLL.Update(mdcRoom);
		}

		public int UpdateInStorageHistory(MdcRoom mdcRoom)
		{
			return this.inStorageHistoryBLL.Update(mdcRoom);
		}

		/// <summary>
		/// These report queries take no arguments, so any filter they use is fixed inside the room
		/// BLLs.
		/// </summary>
		public DataTable GetZLittleMdc()
		{
			return this.mdcChsRoomBLL.GetZLittleMdc();
		}

		public DataTable GetZNotInStorage()
		{
			return this.mdcChsRoomBLL.GetZNotInStorage();
		}

		public DataTable GetZNoPrice()
		{
			return this.mdcChsRoomBLL.GetZNoPrice();
		}

		public DataTable GetZNoMinStorage()
		{
			return this.mdcChsRoomBLL.GetZNoMinStorage();
		}

		public DataTable GetXLittleMdc()
		{
			return this.mdcRoomBLL.GetXLittleMdc();
		}

		public DataTable GetXNotInStorage()
		{
			return this.mdcRoomBLL.GetXNotInStorage();
		}

		public DataTable GetXNoPrice()
		{
			return this.mdcRoomBLL.GetXNoPrice();
		}

		public DataTable GetXNoMinStorage()
		{
			return this.mdcRoomBLL.GetXNoMinStorage();
		}

		public DataTable GetXStop()
		{
			return this.mdcRoomBLL.GetXStop();
		}

		public DataTable GetZStop()
		{
			return this.mdcChsRoomBLL.GetZStop();
		}

		/// <summary>
		/// The dates are strings passed on unchanged, so their format must be one the BLL accepts.
		/// </summary>
		public DataTable GetXEffecting(string nowDate, string laterDate)
		{
			return this.mdcRoomBLL.GetXEffecting(nowDate, laterDate);
		}

		public DataTable GetXUnSelledDetail(string retailDate)
		{
			return this.mdcRoomBLL.GetXUnSelledDetail(retailDate);
		}

		public DataTable GetXEffected(string nowDate)
		{
			return this.mdcRoomBLL.GetXEffected(nowDate);
		}

		public DataTable GetMdcChsMsgInfo()
		{
			return this.mdcChsRoomBLL.GetMdcChsMsgInfo();
		}

		/// <summary>
		/// The third date adds an UnSelled count of the stock unsold since then. The two-argument
		/// overload leaves it out.
		/// </summary>
		public DataTable GetMdcMsgInfo(string nowDate, string lateDate, string unSelledDate)
		{
			return this.mdcRoomBLL.GetMdcMsgInfo(nowDate, lateDate, unSelledDate);
		}

		public DataTable GetMdcMsgInfo(string nowDate, string lateDate)
		{
			// Without the third date, the BLL query used does not produce the unsold count.
			return this.mdcRoomBLL.GetMdcMsgInfo(nowDate, lateDate);
		}

		public MdcInVouchersView GetMdcInVouchers(string id)
		{
			DataTable dtVouchers = null;
			// IndexOf returns -1 when "X" is absent and 0 when it is the first character, so only
			// an id with "X" at index 1 or later reads the packaged voucher table. For example,
			// "A01X" gives 3 and goes to the packaged table, while "X01" gives 0 and goes to the
			// herbal one. A null id throws here.
			if (id.IndexOf("X") > 0)
			{
				dtVouchers = this.mdcInVouchersBLL.GetMdcInVouchers(id);
			}
			else
			{
				dtVouchers = this.mdcChsInVouchersBLL.GetMdcChsInVouchers(id);
			}

			// When no row matches, a fresh view with unset fields is returned rather than null, so
			// callers cannot use null to detect a missing voucher.
			MdcInVouchersView mdcInVouchers = new MdcInVouchersView();
			if (dtVouchers.Rows.Count > 0)
			{
				// Only the first row is read; any later rows are ignored.
				DataRow dr = dtVouchers.Rows[0];
				// A database null becomes "" through ToString, and a missing column throws
				// ArgumentException.
				mdcInVouchers.ID = dr["ID"].ToString();
				mdcInVouchers.InStorageType = dr["InStorageType"].ToString();
				mdcInVouchers.InWorker = dr["InWorker"].ToString();
				// bool.Parse accepts only "True" or "False", ignoring case and surrounding white
				// space, so a null or 0/1 value in IsIn throws FormatException.
				mdcInVouchers.IsIn = bool.Parse(dr["IsIn"].ToString());
				mdcInVouchers.Memo = dr["Memo"].ToString();
				mdcInVouchers.SupplyFactory = dr["SupplyFactory"].ToString();
				// Parsing uses the current culture, and a null date gives "", which throws
				// FormatException.
				mdcInVouchers.VoucherDate = System.DateTime.Parse(dr["VoucherDate"].ToString());
				mdcInVouchers.VoucherNo = dr["VoucherNo"].ToString();
			}
			return mdcInVouchers;
		}

		public int UpdateMdcChsPrice(MdcChsPrice mdcPrice)
		{
			return this.mdcChsPriceBLL.UpdateMdcChsPrice(mdcPrice);
		}

		public bool IsExistMdcChsPrice(string id, string code)
		{
			// Any row count above zero means the price exists, so duplicate rows still give true.
			DataTable dt = this.mdcChsPriceBLL.SelectMdcChsPrice(id, code);
			if (dt.Rows.Count > 0)
			{
				return true;
			}
			return false;
		}

		public bool IsExistMdcPrice(string barCode, string code)
		{
			// Packaged counterpart of IsExistMdcChsPrice, using the bar code as the key.
			DataTable dt = this.mdcPriceBLL.SelectMdcPrice(barCode, code);
			if (dt.Rows.Count > 0)
			{
				return true;
			}
			return false;
		}

		public DataTable SelectMdcChsPrice(string id, string code)
		{
			return this.mdcChsPriceBLL.SelectMdcChsPrice(id, code);
		}

		public int UpdateMdcPrice(MdcPrice mdcPrice)
		{
			return this.mdcPriceBLL.UpdateMdcPrice(mdcPrice);
		}

		public DataTable SelectMdcPrice(string barCode, string code)
		{
			return this.mdcPriceBLL.SelectMdcPrice(barCode, code);
		}

		public int InsertMdcChsPrice(MdcChsPrice mdcPrice)
		{
			return this.mdcChsPriceBLL.Insert(mdcPrice);
		}

		public int DeleteMdcChsPrice(string chsMdcID)
		{
			return this.mdcChsPriceBLL.Delete(chsMdcID);
		}

		/// <summary>
		/// The priceCode argument is passed through unchanged to choose the price that is read. The
		/// result is a float, so prices carry single-precision rounding.
		/// </summary>
		public float GetMdcChsPrice(string chsMdcID, string priceCode)
		{
			return this.mdcChsPriceBLL.GetMdcChsPrice(chsMdcID, priceCode);
		}

		public int InsertMdcPrice(MdcPrice mdcPrice)
		{
			return this.mdcPriceBLL.Insert(mdcPrice);
		}

		public int DeleteMdcPrice(string barCode)
		{
			return this.mdcPriceBLL.Delete(barCode);
		}

		public float GetMdcPrice(string barCode, string priceCode)
		{
			return this.mdcPriceBLL.GetMdcPrice(barCode, priceCode);
		}

		public Bind[] GetPriceType()
		{
			// The array is sized from the row count, so an empty table gives an empty array, not
			// null.
			DataTable dtTmp = this.baseInfoBLL.GetBaseInfoJG();
			Bind[] priceTypes = new Bind[dtTmp.Rows.Count];
			foreach (DataRow tmpRow in dtTmp.Rows)
			{
				// Rows.IndexOf gives each row's position, so every row fills the slot that matches
				// its order in the table.
				int i = dtTmp.Rows.IndexOf(tmpRow);
				// Bind takes the Name column first and the Code column second.
				priceTypes[i] = new Bind(tmpRow["Name"].ToString(), tmpRow["Code"].ToString());
			}
			return priceTypes;
		}

		public string[] GetOutStorage()
		{
			// The 'C' and "CK" arguments pick the base-info rows; only their Name column is kept.
			DataTable dtTmp = this.baseInfoBLL.GetBaseInfos('C', "CK");
			string[] outStorage = new string[dtTmp.Rows.Count];
			foreach (DataRow tmpRow in dtTmp.Rows)
			{
				int i = dtTmp.Rows.IndexOf(tmpRow);
				outStorage[i] = tmpRow["Name"].ToString();
			}
			return outStorage;
		}

		/// <summary>
		/// Update_BatchMng is overloaded on the room type: MdcRoom goes to the packaged BLL, and
		/// MdcChsRoom goes to the herbal one below.
		/// </summary>
		public int Update_BatchMng(MdcRoom mdcRoom)
		{
			return this.mdcRoomBLL.Update_BatchMng(mdcRoom);
		}

		public int Update_BatchMng(MdcChsRoom mdcRoom)
		{
			return this.mdcChsRoomBLL.Update_BatchMng(mdcRoom);
		}

		/// <summary>
		/// Each of these room reports comes in two overloads, with where alone or with typeCode and
		/// where, and both values go to the BLL unchanged.
		/// </summary>
		public DataTable GetMdcChsRoomNoStorageRange(string where)
		{
			return this.mdcChsRoomBLL.GetNoStorageRange(where);
		}

		public DataTable GetMdcChsRoomNoStorageRange(string typeCode, string where)
		{
			return this.mdcChsRoomBLL.GetNoStorageRange(typeCode, where);
		}

		public DataTable GetMdcChsRoomNoFraction(string where)
		{
			return this.mdcChsRoomBLL.GetNoFraction(where);
		}

		public DataTable GetMdcChsRoomNoFraction(string typeCode, string where)
		{
			return this.mdcChsRoomBLL.GetNoFraction(typeCode, where);
		}

		public DataTable GetMdcChsRoomNoOutPrice(string where)
		{
			return this.mdcChsRoomBLL.GetNoOutPrice(where);
		}

		public DataTable GetMdcChsRoomNoOutPrice(string typeCode, string where)
		{
			return this.mdcChsRoomBLL.GetNoOutPrice(typeCode, where);
		}

		public DataTable GetMdcChsRoomUnSell(string where)
		{
			return this.mdcChsRoomBLL.GetUnSell(where);
		}

		public DataTable GetMdcChsRoomUnSell(string typeCode, string where)
		{
			return this.mdcChsRoomBLL.GetUnSell(typeCode, where);
		}

		/// <summary>
		/// The day count is passed as given; what window it sets is decided by the BLL.
		/// </summary>
		public DataTable GetMdcRoomEffectiving(int day, string where)
		{
			return this.mdcRoomBLL.GetEffectiving(day, where);
		}

		public DataTable GetMdcRoomEffectiving(string typeCode, int day, string where)
		{
			return this.mdcRoomBLL.GetEffectiving(typeCode, day, where);
		}

		public DataTable GetMdcRoomEffectived(string where)
		{
			return this.mdcRoomBLL.GetEffectived(where);
		}

		public DataTable GetMdcRoomEffectived(string typeCode, string where)
		{
			return this.mdcRoomBLL.GetEffectived(typeCode, where);
		}

		public DataTable GetMdcRoomNoStorageRange(string where)
		{
			return this.mdcRoomBLL.GetNoStorageRange(where);
		}

		public DataTable GetMdcRoomNoStorageRange(string typeCode, string where)
		{
			return this.mdcRoomBLL.GetNoStorageRange(typeCode, where);
		}

		public DataTable GetMdcRoomNoFraction(string where)
		{
			return this.mdcRoomBLL.GetNoFraction(where);
		}

		public DataTable GetMdcRoomNoFraction(string typeCode, string where)
		{
			return this.mdcRoomBLL.GetNoFraction(typeCode, where);
		}

		public DataTable GetMdcRoomNoOutPrice(string where)
		{
			return this.mdcRoomBLL.GetNoOutPrice(where);
		}

		public DataTable GetMdcRoomNoOutPrice(string typeCode, string where)
		{
			return this.mdcRoomBLL.GetNoOutPrice(typeCode, where);
		}

		public DataTable GetMdcUnSell(string where)
		{
			return this.mdcRoomBLL.GetUnSell(where);
		}

		public DataTable GetMdcUnSell(string typeCode, string where)
		{
			return this.mdcRoomBLL.GetUnSell(typeCode, where);
		}

		/// <summary>
		/// The same ChsCodeLike "%" prefix is applied before the herbal room look-up.
		/// </summary>
		public DataTable GetMdcChsRoomByChsCode(string chsCode)
		{
			if (SysDispositionFCD.ChsCodeLike)
			{
				chsCode = "%" + chsCode;
			}
			return this.mdcChsRoomBLL.GetMdcChsRoomByChsCode(chsCode);
		}

		/// <summary>
		/// Only the code gets the "%" prefix; the where text is passed unchanged.
		/// </summary>
		public DataTable GetMdcRoomByChsCode(string chsCode, string where)
		{
			if (SysDispositionFCD.ChsCodeLike)
			{
				chsCode = "%" + chsCode;
			}
			return this.mdcRoomBLL.GetMdcRoomByChsCode(chsCode, where);
		}

		public DataTable GetMdcRoom(string where)
		{
			return this.mdcRoomBLL.GetMdcRoom(where);
		}

		public DataTable GetMdcRoom(string typeCode, string where)
		{
			return this.mdcRoomBLL.GetMdcRoom(typeCode, where);
		}

		public int DeleteMdcRoom(string barCode)
		{
			// In-storage history for the bar code is deleted before the room row. Its result is
			// discarded, so the return value counts only the room delete, and if the history call
			// throws, the room row is not deleted.
			this.inStorageHistoryBLL.Delete(barCode);
			return this.mdcRoomBLL.Delete(barCode);
		}

		public int DeleteMdcBatch(string barCode)
		{
			return this.mdcBatchBLL.Delete(barCode);
		}

		/// <summary>
		/// With an in-storage date, only that batch of the bar code is targeted; the overload above
		/// passes the bar code alone.
		/// </summary>
		public int DeleteMdcBatch(string barCode, System.DateTime inDate)
		{
			return this.mdcBatchBLL.Delete(barCode, inDate);
		}

		public int DeleteMdcChsBatch(string barCode, System.DateTime inDate)
		{
			return this.mdcChsBatchBLL.Delete(barCode, inDate);
		}

		/// <summary>
		/// The packaged history uses the BLL's DeleteBatch, while the herbal one below uses an
		/// overload of Delete with the same two arguments.
		/// </summary>
		public void DeleteInStorageHisBatch(string barCode, System.DateTime inDate)
		{
			this.inStorageHistoryBLL.DeleteBatch(barCode, inDate);
		}

		public void DeleteInChsStorageHisBatch(string barCode, System.DateTime inDate)
		{
			this.inChsStorageHistoryBLL.Delete(barCode, inDate);
		}

		public DataTable GetMdcBatch(string barCode)
		{
			return this.mdcBatchBLL.GetMdcBatch(barCode);
		}

		public int DeleteMdcChsRoom(string id)
		{
			// Herbal counterpart of DeleteMdcRoom, with the same order: the history goes first and
			// only the room delete's count is returned.
			this.inChsStorageHistoryBLL.Delete(id);
			return this.mdcChsRoomBLL.Delete(id);
		}

		public DataTable GetMdcChsRoom(string where)
		{
			return this.mdcChsRoomBLL.GetMdcChsRoom(where);
		}

		public DataTable GetMdcChsRoom(string typeCode, string where)
		{
			return this.mdcChsRoomBLL.GetMdcChsRoom(typeCode, where);
		}

		public int DeleteMdcChsBatch(string id)
		{
			return this.mdcChsBatchBLL.Delete(id);
		}

		public DataTable GetMdcChsBatch(string id)
		{
			return this.mdcChsBatchBLL.GetMdcChsBatch(id);
		}

		/// <summary>
		/// The retail queries come in herbal and packaged sets keyed by id or bar code, plus
		/// in-storage date; some add preConsumptionIDCode, which is passed on unchanged.
		/// </summary>
		public DataTable GetRetail(string barCode, System.DateTime inDate, string preConsumptionIDCode)
		{
			return this.retailBLL.GetRetail(barCode, inDate, preConsumptionIDCode);
		}

		public DataTable GetCheckRetail(string barCode, System.DateTime inDate)
		{
			return this.retailBLL.GetCheckRetail(barCode, inDate);
		}

		public DataTable GetSumRetail(string barCode, System.DateTime inDate, string preConsumptionIDCode)
		{
			return this.retailBLL.GetSumRetail(barCode, inDate, preConsumptionIDCode);
		}

		public DataTable GetOutRetailChs(string chsMdcID, System.DateTime inDate)
		{
			return this.retailChsBLL.GetOutRetailChs(chsMdcID, inDate);
		}

		public DataTable GetOutRetail(string barCode, System.DateTime inDate)
		{
			return this.retailBLL.GetOutRetail(barCode, inDate);
		}

		public DataTable GetRetailChs(string chsMdcID, System.DateTime inDate, string preConsumptionIDCode)
		{
			return this.retailChsBLL.GetRetailChs(chsMdcID, inDate, preConsumptionIDCode);
		}

		public DataTable GetCheckRetailChs(string chsMdcID, System.DateTime inDate)
		{
			return this.retailChsBLL.GetCheckRetailChs(chsMdcID, inDate);
		}

		public DataTable GetSumRetailChs(string chsMdcID, System.DateTime inDate, string preConsumptionIDCode)
		{
			return this.retailChsBLL.GetSumRetailChs(chsMdcID, inDate, preConsumptionIDCode);
		}

		public DataTable GetInStorageByBarCode(string barCode)
		{
			return this.inStorageHistoryBLL.GetInStorageByBarCode(barCode);
		}

		public DataTable GetSumInStorageByBarCode(string barCode)
		{
			return this.inStorageHistoryBLL.GetSumInStorageByBarCode(barCode);
		}

		public DataTable GetInChsStorageByChsMdcID(string chsMdcID)
		{
			return this.inChsStorageHistoryBLL.GetInChsStorageByChsMdcID(chsMdcID);
		}

		public DataTable GetSumInChsStorageByChsMdcID(string id)
		{
			return this.inChsStorageHistoryBLL.GetSumInChsStorageByChsMdcID(id);
		}

		public bool IsMdcRoomExistBarCode(string barCode)
		{
			return this.mdcRoomBLL.IsExistBarCode(barCode);
		}

		public bool IsMdcChsRoomExistID(string id)
		{
			return this.mdcChsRoomBLL.IsExistID(id);
		}

		public int UpdateMdcRoom(MdcRoom mdcRoom)
		{
			return this.mdcRoomBLL.Update(mdcRoom);
		}

		public int UpdateMdcChsRoom(MdcChsRoom mdcRoom)
		{
			return this.mdcChsRoomBLL.Update(mdcRoom);
		}

		public int InsertMdcRoom(MdcRoom mdcRoom)
		{
			return this.mdcRoomBLL.Insert(mdcRoom);
		}

		public int InsertMdcChsRoom(MdcChsRoom mdcRoom)
		{
			return this.mdcChsRoomBLL.Insert(mdcRoom);
		}

		public MdcRoomView GetMdcRoomByCode(string barCode)
		{
			return this.mdcRoomBLL.GetMdcRoomByCode(barCode);
		}

		/// <summary>
		/// The new id comes back as an int, while the herbal methods here take ids as strings, so
		/// callers must convert it.
		/// </summary>
		public int GetNewMdcChsRoomID()
		{
			return this.mdcChsRoomBLL.GetNewID();
		}

		public MdcChsRoomView GetMdcChsRoomByCode(string id)
		{
			return this.mdcChsRoomBLL.GetMdcChsRoomByCode(id);
		}

		public int UpdateMdcChsBatch(MdcChsBatch mdcChsBatch)
		{
			return this.mdcChsBatchBLL.Update(mdcChsBatch);
		}

		public int UpdateMdcBatch(MdcBatch mdcBatch)
		{
			return this.mdcBatchBLL.Update(mdcBatch);
		}

		/// <summary>
		/// The history BLL's Update overload that takes a batch, as opposed to the room overload
		/// used by UpdateInStorageHistory.
		/// </summary>
		public int UpdateMdcInStorageBatch(MdcBatch mdcBatch)
		{
			return this.inStorageHistoryBLL.Update(mdcBatch);
		}

		public int UpdateMdcChsInStorageBatch(MdcChsBatch mdcBatch)
		{
			return this.inChsStorageHistoryBLL.Update(mdcBatch);
		}

		public DataTable GetRetailChs(string id)
		{
			return this.retailChsBLL.GetRetailChs(id);
		}

		public DataTable GetTrackBatch(string barCode, System.DateTime inStorageDate)
		{
			return this.inStorageHistoryBLL.GetTrackBatch(barCode, inStorageDate);
		}

		public DataTable GetTrackChsBatch(string id, System.DateTime inDate)
		{
			return this.inChsStorageHistoryBLL.GetTrackChsBatch(id, inDate);
		}

		public DataTable GetRetail(string barCode, System.DateTime inDate)
		{
			return this.retailBLL.GetRetail(barCode, inDate);
		}

		public DataTable GetRetailChs(string chsMdcID, System.DateTime inDate)
		{
			return this.retailChsBLL.GetRetailChs(chsMdcID, inDate);
		}

		public DataTable GetScrapsMdcBatchByBarCode(string barCode)
		{
			return this.mdcBatchBLL.GetScrapsMdcBatchByBarCode(barCode);
		}

		public DataTable GetScrapsMdcBatchByChsCode(string chsCode)
		{
			if (SysDispositionFCD.ChsCodeLike)
			{
				chsCode = "%" + chsCode;
			}
			return this.mdcBatchBLL.GetScrapsMdcBatchByChsCode(chsCode);
		}

		public void ScrapsMdcOutStorage(string barCode, System.DateTime inStorage, int count)
		{
			// Removes count units from the batch given by the bar code and in-storage date; any
			// checks on stock are left to the BLL.
			this.mdcBatchBLL.OutBatchStorage(barCode, inStorage, count);
		}

		public void ScrapsMdcChsOutStorage(string id, System.DateTime inStorage, int count)
		{
			this.mdcChsBatchBLL.OutBatchStorage(id, inStorage, count);
		}

		public void ScrapsInStorage(InStorageHistory inStorageHistory)
		{
			// The BLL's result is discarded, so callers get no row count from the scrap insert.
			this.inStorageHistoryBLL.Insert(inStorageHistory);
		}

		public void ScrapsInChsStorage(InChsStorageHistory inStorageHistory)
		{
			this.inChsStorageHistoryBLL.Insert(inStorageHistory);
		}

		public void ScrapsInsertMdcBatch(MdcBatch mdcBatch)
		{
			// The existing batch is looked up by bar code and in-storage date, and a null BarCode
			// on the returned view means no batch was found.
			MdcBatchView mdcBatchTemp = this.mdcBatchBLL.GetMdcBatch(mdcBatch.BarCode, mdcBatch.InStorageDate);
			if (mdcBatchTemp.BarCode == null)
			{
				//插入
				this.mdcBatchBLL.Insert(mdcBatch);
			}
			else
			{
				//修改
				mdcBatch.Count += mdcBatchTemp.Count;
				// Both counts are added to the caller's object before the update. For example,
				// incoming Count 5 and InCount 5 merged with existing Count 12 and InCount 20 are
				// saved as 17 and 25, and the caller's object keeps those summed values
				// afterwards.
				mdcBatch.InCount += mdcBatchTemp.InCount;
				this.mdcBatchBLL.Update(mdcBatch);
			}
		}

		public void ScrapsInsertMdcChsBatch(MdcChsBatch mdcBatch)
		{
			MdcChsBatchView mdcBatchTemp = this.mdcChsBatchBLL.GetMdcChsBatch(mdcBatch.ID, mdcBatch.InStorageDate);
			// The herbal version uses ID and in-storage date as the key, and a null ID means no
			// batch exists yet.
			if (mdcBatchTemp.ID == null)
			{
				//插入
				this.mdcChsBatchBLL.Insert(mdcBatch);
			}
			else
			{
				//修改
				mdcBatch.Count += mdcBatchTemp.Count;
				// The caller's object is changed in place, as in the packaged version, so calling
				// again with the same object adds the stored counts a second time.
				mdcBatch.InCount += mdcBatchTemp.InCount;
				this.mdcChsBatchBLL.Update(mdcBatch);
			}
		}

		public bool IsScrapsInstorage(string barCode, System.DateTime inDate)
		{
			// Tells whether a history entry already exists for the bar code and date; the scrap
			// screens can use it before ScrapsInStorage.
			return this.inStorageHistoryBLL.IsInStore(barCode, inDate);
		}

		public bool IsScrapsInChsStorage(string id, System.DateTime inDate)
		{
			return this.inChsStorageHistoryBLL.IsInStore(id, inDate);
		}

		public DataTable GetScrapsMdcChsBatchByID(string id)
		{
			return this.mdcChsBatchBLL.GetScrapsMdcChsBatchByID(id);
		}

		public DataTable GetScrapsMdcChsBatchByChsCode(string chsCode)
		{
			// The same ChsCodeLike "%" prefix is applied before the herbal scrap batch look-up.
			if (SysDispositionFCD.ChsCodeLike)
			{
				chsCode = "%" + chsCode;
			}
			return this.mdcChsBatchBLL.GetScrapsMdcChsBatchByChsCode(chsCode);
		}

		public int UpdateBarCode(string oldBarCode, string newBarCode)
		{
			// Only the packaged room BLL is called, and its result is returned unchanged.
			return this.mdcRoomBLL.UpdateBarCode(oldBarCode, newBarCode);
		}
		/// <summary>
		/// Each field is created once per facade instance and is never reassigned in this class, so
		/// every call on an instance goes through the same BLL objects.
		/// </summary>
		BaseInfoBLL baseInfoBLL = new BaseInfoBLL();
		MdcRoomBLL mdcRoomBLL = new MdcRoomBLL();
		MdcBatchBLL mdcBatchBLL = new MdcBatchBLL();
		MdcChsRoomBLL mdcChsRoomBLL = new MdcChsRoomBLL();
		MdcChsBatchBLL mdcChsBatchBLL = new MdcChsBatchBLL();
		RetailBLL retailBLL = new RetailBLL();
		RetailChsBLL retailChsBLL = new RetailChsBLL();
		InStorageHistoryBLL inStorageHistoryBLL = new InStorageHistoryBLL();
		InChsStorageHistoryBLL inChsStorageHistoryBLL = new InChsStorageHistoryBLL();
		MdcPriceBLL mdcPriceBLL = new MdcPriceBLL();
		MdcChsPriceBLL mdcChsPriceBLL = new MdcChsPriceBLL();
		MdcInVouchersBLL mdcInVouchersBLL = new MdcInVouchersBLL();
		MdcChsInVouchersBLL mdcChsInVouchersBLL = new MdcChsInVouchersBLL();
		MdcPriceTagBLL mdcPriceTagBLL = new MdcPriceTagBLL();
		MdcChsPriceTagBLL mdcChsPriceTagBLL = new MdcChsPriceTagBLL();
	}
}
