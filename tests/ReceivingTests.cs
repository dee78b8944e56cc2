/*
 * Exercises the receiving side against a database: voucher numbering and navigation, draft lines,
 * committing a receipt into stock, receiving history, system bar codes and IDs, and purchase plans
 * built from stock levels. Row, Receive and ReceiveChs build grid rows the way the forms do. They
 * push those rows through the InStorageFCD conversion and insert methods, so several tests start
 * from a committed receipt. Counts asserted in each test assume the voucher, draft, plan and stock
 * tables hold only what that test wrote.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Model;
using Xunit;

namespace CalmeVik.GBMMS.Tests
{
    public class ReceivingTests : DbTest
    {
        /// <summary>
        /// inStorage does the receiving work, plans holds purchase plans, and storage reads batches
        /// and updates room limits; xUnit makes a new instance of the class for each test, so these
        /// facades are fresh every time.
        /// </summary>
        private InStorageFCD inStorage = new InStorageFCD();
        private InterPlanFCD plans = new InterPlanFCD();
        private StorageManageFCD storage = new StorageManageFCD();
        /// <summary>
        /// Today's date as yyyyMMdd; after RX or RZ it forms the prefix that the voucher ID
        /// generators extend with a four-digit number starting at 0001.
        /// </summary>
        private string day = DateTime.Today.ToString("yyyyMMdd");

        // One grid row holding the named cells, as the receiving and plan forms show them.
        private static DataGridViewRow Row(params object[] nameValues)
        {
            // Names and values alternate, so nameValues.Length / 2 columns are made: 4 arguments
            // give 2 columns, and an odd trailing name is dropped by the integer division. Each
            // name is both column name and header, and a name that is not a string makes the cast
            // throw.
            DataGridView grid = new DataGridView();
            object[] values = new object[nameValues.Length / 2];
            for (int i = 0; i < values.Length; i++)
            {
                grid.Columns.Add((string)nameValues[2 * i], (string)nameValues[2 * i]);
                values[i] = nameValues[2 * i + 1];
            }
            // The grid keeps its empty new-row line after the added row, so Rows[0] is the row
            // built from values, and its cells can be read by the names given.
            grid.Rows.Add(values);
            return grid.Rows[0];
        }

        private MdcInVouchers Voucher(string id)
        {
            return new MdcInVouchers { ID = id, VoucherNo = "NO1", VoucherDate = DateTime.Today, InStorageType = "000001", SupplyFactory = "华北制药", InWorker = "Admin", Memo = "" };
        }

        // Receives one western line on a new voucher as the receiving form does; gives the voucher ID.
        private string Receive(string barCode, int count)
        {
            // The steps run in the form's order: a new voucher ID and voucher first, then the
            // history line, the room entry, the batch, and last the voucher is marked received,
            // which J14 and J16 read back through IsIn.
            string vid = inStorage.GetNewMdcInVouchersID("RX" + day);
            inStorage.InsertMdcInVouchers(Voucher(vid));
            // J16 reads the EffectiveDate of 0001-01-01 back as 1753-01-01, and IsPlanInStore
            // matches on InDate 2026-02-01.
            DataGridViewRow row = Row("InStorageID", vid, "BarCode", barCode, "ChsCode", "AMXL", "Count", count.ToString(), "LicenseTitle", "H1", "Name", "阿莫西林",
                "Price", "2.5", "Standards", "0.25g*24", "SupplyFactoryCode", "000001", "TypeCode", "01", "UnitCode", "000001", "DrugFormCode", "000001",
                "ProductionFactoryCode", "000001", "ProductionDate", "2026-01-15", "InDate", "2026-02-01", "EffectiveDate", "0001-01-01", "BatchNumber", "B1", "Worker", "Admin");
            inStorage.InsertInStorageHistory(inStorage.ToInStorageHistory(row));
            // The room entry is inserted only when the bar code has none yet; a repeat receipt of
            // the same code goes only to history and a new batch.
            if (!inStorage.IsMdcRoomExistBarCode(barCode))
                inStorage.InsertMdcRoom(inStorage.ToMdcRoom(row));
            inStorage.IntertMdcBatch(inStorage.ToMdcBatch(row));
            inStorage.UpdateMdcInState(vid);
            return vid;
        }

        private string ReceiveChs(string id, int count)
        {
            // Herbal counterpart of Receive, keyed by ChsMdcID rather than bar code under an RZ
            // voucher; the voucher is still marked received through UpdateMdcInState, the same
            // call the western path uses.
            string vid = inStorage.GetNewMdcChsInVouchersID("RZ" + day);
            inStorage.InsertMdcChsInVouchers(new MdcChsInVouchers { ID = vid, VoucherDate = DateTime.Today, InWorker = "Admin" });
            // InDate is empty here; J16 expects the plan lookup to find this line under
            // 1753-01-01.
            DataGridViewRow row = Row("InStorageID", vid, "ChsMdcID", id, "ChsCode", "DG", "Count", count.ToString(), "Name", "当归", "Price", "0.3", "Standards", "片",
                "SupplyFactoryCode", "000001", "TypeCode", "01", "UnitCode", "000001", "ProductionAreaCode", "甘肃", "InDate", "", "Worker", "Admin");
            inStorage.InsertInChsStorageHistory(inStorage.ToInChsStorageHistory(row));
            if (!inStorage.IsMdcChsRoomExistID(id))
                inStorage.InsertMdcChsRoom(inStorage.ToMdcChsRoom(row));
            inStorage.IntertMdcChsBatch(inStorage.ToMdcChsBatch(row));
            inStorage.UpdateMdcInState(vid);
            return vid;
        }

        [Fact]
        public void J14_InVouchers()
        {
            // With no vouchers under the prefix the generator gives 0001, and once 0001 and 0002
            // exist it gives 0003, one past the highest.
            string pre = "RX" + day;
            Assert.Equal(pre + "0001", inStorage.GetNewMdcInVouchersID(pre));
            inStorage.InsertMdcInVouchers(Voucher(pre + "0001"));
            inStorage.InsertMdcInVouchers(Voucher(pre + "0002"));
            Assert.Equal(pre + "0003", inStorage.GetNewMdcInVouchersID(pre));
            // Both vouchers carry VoucherNo NO1, so the 0002 hit and the 0003 miss come from the
            // number part of the IDs.
            Assert.True(inStorage.IsExistMdcInVouchersNo("0002"));
            Assert.False(inStorage.IsExistMdcInVouchersNo("0003"));
            Assert.Equal(2, inStorage.GetMdcInVouchersCount());
            // First and Last give the ends whatever ID they are handed, Previous steps back one,
            // and Next from the last voucher returns an empty table.
            Assert.Equal(pre + "0001", inStorage.First(pre + "0002").Rows[0]["ID"]);
            Assert.Equal(pre + "0002", inStorage.Next(pre + "0001").Rows[0]["ID"]);
            Assert.Empty(inStorage.Next(pre + "0002").Rows);
            Assert.Equal(pre + "0001", inStorage.Previous(pre + "0002").Rows[0]["ID"]);
            Assert.Equal(pre + "0002", inStorage.Last(pre + "0001").Rows[0]["ID"]);

            // A freshly inserted voucher is not yet received; UpdateMdcInState flips IsIn, and the
            // view also carries the supplier text.
            Assert.False(storage.GetMdcInVouchers(pre + "0001").IsIn);
            inStorage.UpdateMdcInState(pre + "0001");
            MdcInVouchersView view = storage.GetMdcInVouchers(pre + "0001");
            Assert.True(view.IsIn);
            Assert.Equal("华北制药", view.SupplyFactory);
            // The delete reports one affected row, which leaves only voucher 0001.
            Assert.Equal(1, inStorage.DeleteMdcInVouchers(pre + "0002"));
            Assert.Single(inStorage.GetMdcInVouchers().Rows);

            // Herbal vouchers have their own count and number lookup, but GetMdcInVouchers(id) and
            // Last also find an RZ voucher by its ID.
            string zid = inStorage.GetNewMdcChsInVouchersID("RZ" + day);
            Assert.Equal(1, inStorage.InsertMdcChsInVouchers(new MdcChsInVouchers { ID = zid, VoucherDate = DateTime.Today }));
            Assert.Equal(1, inStorage.GetMdcChsInVouchersCount());
            Assert.Single(inStorage.GetMdcInVouchers(zid).Rows);
            Assert.Single(inStorage.GetMdcChsInVouchersByNo("0001").Rows);
            Assert.Equal(zid, inStorage.Last(zid).Rows[0]["ID"]);
            Assert.Equal(1, inStorage.DeleteMdcChsInVouchers(zid));
            Assert.Empty(inStorage.GetMdcChsInVouchers().Rows);
        }

        [Fact]
        public void J15_DraftLines()
        {
            // Draft lines are keyed by voucher ID, bar code (or ChsMdcID) and name; no voucher row
            // is needed for them here.
            string vid = "RX" + day + "0001";
            InStorage s = new InStorage { InStorageID = vid, BarCode = "6901", ChsCode = "AMXL", Name = "阿莫西林", Count = 5, Price = 2.5f, TypeCode = "01", InDate = DateTime.Today };
            Assert.Equal(1, inStorage.InsertInStorage(s));
            Assert.True(inStorage.IsInStorageExistName("6901", "阿莫西林", vid));
            // Lower-case amx still finds ChsCode AMXL, so the code search ignores case and matches
            // part of the code; type filter 01 finds the line and 02 does not.
            Assert.Single(inStorage.GetInStorageByChsCode("amx", vid).Rows);
            Assert.Single(inStorage.GetInStorage("01", vid).Rows);
            Assert.Empty(inStorage.GetInStorage("02", vid).Rows);
            // The one-argument update changes Count in place. To rename, the overload takes the
            // old voucher ID, bar code and name to find the row, after which the delete must use
            // the new name.
            s.Count = 8;
            Assert.Equal(1, inStorage.UpdateInStorage(s));
            s.Name = "阿莫西林胶囊";
            Assert.Equal(1, inStorage.UpdateInStorage(s, vid, "6901", "阿莫西林"));
            DataRow line = inStorage.GetInStorageByBarCode("6901", vid).Rows[0];
            Assert.Equal(8, Convert.ToInt32(line["Count"]));
            Assert.Equal("阿莫西林胶囊", line["Name"]);
            Assert.Equal(1, inStorage.DeleteInStorage("6901", "阿莫西林胶囊", vid));
            Assert.Empty(inStorage.GetInStorage(vid).Rows);

            string zid = "RZ" + day + "0001";
            // The herbal draft is keyed by ChsMdcID 41 and name, and GetInChsStoragById finds it
            // without a voucher ID.
            InChsStorage c = new InChsStorage { InStorageID = zid, ChsMdcID = "41", ChsCode = "DG", Name = "当归", Count = 3, TypeCode = "01" };
            Assert.Equal(1, inStorage.InsertInChsStorage(c));
            Assert.True(inStorage.IsInChsStorageExistName("41", "当归", zid));
            Assert.Single(inStorage.GetInChsStorageByChsCode("dg", zid).Rows);
            Assert.Single(inStorage.GetInChsStoragById("41").Rows);
            c.Count = 4;
            Assert.Equal(1, inStorage.UpdateInChsStorage(c, zid, "41", "当归"));
            Assert.Equal(4, Convert.ToInt32(inStorage.GetInChsStorage("01", zid).Rows[0]["Count"]));
            Assert.Equal(1, inStorage.DeleteInChsStorage("41", "当归", zid));
            Assert.Empty(inStorage.GetInChsStorage(zid).Rows);
        }

        [Fact]
        public void J16_CommitReceipt()
        {
            // One receipt of 5 packs shows 5 in both the room view and the batch view.
            string vid = Receive("6901", 5);
            Assert.Equal(5, inStorage.GetMdcRoomView("6901").Count);
            Assert.Equal(5, inStorage.GetMdcBatchView("6901").Count);
            DataRow batch = storage.GetMdcBatch("6901").Rows[0];
            // ProductionDate keeps the row's value, while the 0001-01-01 effective date comes back
            // as 1753-01-01.
            Assert.Equal(new DateTime(2026, 1, 15), batch["ProductionDate"]);
            Assert.Equal(new DateTime(1753, 1, 1), batch["EffectiveDate"]);
            Assert.Single(inStorage.GetInStorageByID(vid).Rows);
            // History is dated today, but the plan check matches the row's InDate: it finds the
            // line on that day and not on the next.
            Assert.True(inStorage.IsInStoreHistory("6901", DateTime.Today));
            Assert.True(inStorage.IsPlanInStore("6901", new DateTime(2026, 2, 1)));
            Assert.False(inStorage.IsPlanInStore("6901", new DateTime(2026, 2, 2)));
            Assert.True(storage.GetMdcInVouchers(vid).IsIn);

            // The herbal receipt of 3 mirrors the western one, and its empty InDate is found under
            // 1753-01-01.
            string zid = ReceiveChs("41", 3);
            Assert.Equal(3, inStorage.GetMdcChsRoomView("41").Count);
            Assert.Equal(3, inStorage.GetMdcChsBatchView("41").Count);
            Assert.Single(inStorage.GetInChsStorageByID(zid).Rows);
            Assert.True(inStorage.IsInChsStoreHistory("41", DateTime.Today));
            Assert.True(inStorage.IsPlanInChsStore("41", new DateTime(1753, 1, 1)));
        }

        [Fact]
        public void J17_LookUpsWhileReceiving()
        {
            string vid = Receive("6901", 5);
            ReceiveChs("41", 3);
            // The stock look-ups used while receiving find the committed western line by bar code
            // or by lower-case code, and the herbal one by ID or by code.
            Assert.Single(inStorage.GetMdcInStorageByBarCode("6901").Rows);
            Assert.Single(inStorage.GetMdcInStorageByChsCode("amx").Rows);
            Assert.Single(inStorage.GetMdcChsInStorageByID("41").Rows);
            Assert.Single(inStorage.GetMdcChsInStorageByChsCode("dg").Rows);
            Assert.Equal("阿莫西林", inStorage.GetInStorageByID(vid).Rows[0]["Name"]);
            storage.InsertMdcRoom(new MdcRoom { BarCode = "SYS_A00003", Name = "自编" });
            Assert.Equal("SYS_A00003", inStorage.GetNewSysBarCode(10, "SYS_"));

            // Without arguments, DeleteInStorage and DeleteInChsStorage clear every draft line.
            // Each returns 1 because Receive and ReceiveChs write no drafts, so only the one line
            // staged here of each kind is there.
            inStorage.InsertInStorage(new InStorage { InStorageID = vid, BarCode = "6902", Name = "x" });
            inStorage.InsertInChsStorage(new InChsStorage { InStorageID = "RZ1", ChsMdcID = "42", Name = "y" });
            Assert.Equal(1, inStorage.DeleteInStorage());
            Assert.Equal(1, inStorage.DeleteInChsStorage());
        }

        [Fact]
        public void J18_ReceivingHistory()
        {
            Receive("6901", 5);
            DateTime today = DateTime.Today;
            // The range includes both end days: today to today finds the line, while three days
            // back to yesterday does not.
            Assert.Single(inStorage.GetInStorageHistory(today.AddDays(-3), today.AddDays(3)).Rows);
            Assert.Single(inStorage.GetInStorageHistory(today, today).Rows);
            Assert.Empty(inStorage.GetInStorageHistory(today.AddDays(-3), today.AddDays(-1)).Rows);
            // An added type code 01 keeps the line and 02 drops it; the bar code and code searches
            // filter the same range, and the code search ignores case.
            Assert.Single(inStorage.GetInStorageHistory(today.AddDays(-1), today, "01").Rows);
            Assert.Empty(inStorage.GetInStorageHistory(today.AddDays(-1), today, "02").Rows);
            Assert.Single(inStorage.GetInStorageHistoryByBarCode(today, today.AddDays(1), "6901").Rows);
            Assert.Empty(inStorage.GetInStorageHistoryByBarCode(today, today.AddDays(1), "6902").Rows);
            Assert.Single(inStorage.GetInStorageHistoryByChsCode(today, today, "AMX").Rows);
            Assert.Single(inStorage.GetInStorageHistoryByChsCode(today, today, "amx").Rows);
        }

        [Fact]
        public void J19_SystemBarCodesAndIDs()
        {
            // The next system bar code follows the highest one across draft lines and the room:
            // SYS_A00007 in drafts beats SYS_A00003 in the room, giving SYS_A00008.
            inStorage.InsertInStorage(new InStorage { InStorageID = "RX1", BarCode = "SYS_A00007", Name = "自编" });
            storage.InsertMdcRoom(new MdcRoom { BarCode = "SYS_A00003", Name = "自编" });
            Assert.Equal("SYS_A00008", CommonFCD.GetNewSysBarCode());
            // After SYS_A99999 the five-digit number rolls over and the letter steps, giving
            // SYS_B00001.
            storage.InsertMdcRoom(new MdcRoom { BarCode = "SYS_A99999", Name = "自编" });
            Assert.Equal("SYS_B00001", CommonFCD.GetNewSysBarCode());
            // The existence check looks in both places: A00007 is only a draft and A00003 is only
            // in the room.
            Assert.True(CommonFCD.IsSysExistBarCode("SYS_A00007"));
            Assert.True(CommonFCD.IsSysExistBarCode("SYS_A00003"));
            Assert.False(CommonFCD.IsSysExistBarCode("SYS_A00008"));

            // System IDs for herbs work the same way on ChsMdcID: draft 41 leads to 42.
            inStorage.InsertInChsStorage(new InChsStorage { InStorageID = "RZ1", ChsMdcID = "41", Name = "当归" });
            Assert.Equal(42, CommonFCD.GetNewSysID());
            Assert.True(CommonFCD.IsSysExistID("41"));
            Assert.False(CommonFCD.IsSysExistID("42"));
        }

        [Fact]
        public void J20_PurchasePlans()
        {
            // LicenseTitle and SupplyFactoryCode are null cells that the conversion must accept;
            // the null supplier makes the plan show up under GetInterPlanBySFNull.
            DataGridViewRow planRow = Row("BarCode", "6901", "ChsCode", "AMXL", "InCount", "10", "LicenseTitle", null, "Name", "阿莫西林", "InPrice", "2.5",
                "ProductionFactoryCode", "000001", "Standards", "0.25g*24", "SupplyFactoryCode", null, "TypeCode", "01", "UnitCode", "000001", "DrugFormCode", "000001");
            InterPlan plan = plans.ToInterPlan(planRow);
            // A null InPrice cell converts to a price of 0, while plan was converted before this
            // change and keeps 2.5.
            planRow.Cells["InPrice"].Value = null;
            Assert.Equal(0f, plans.ToInterPlan(planRow).Price);
            Assert.Equal(1, plans.InsertInterPlan(plan));
            Assert.True(plans.IsInterPlanExistName("6901", "阿莫西林"));
            Assert.Single(plans.GetInterPlanBySFNull().Rows);
            Assert.Empty(plans.GetInterPlanBySF("000001").Rows);
            // Setting the supplier moves the plan from the null-supplier list to the 000001 list,
            // which can also be filtered by type 01.
            plan.SupplyFactoryCode = "000001";
            plan.Count = 12;
            Assert.Equal(1, plans.UpdateInterPlan(plan));
            Assert.Single(plans.GetInterPlanBySF("01", "000001").Rows);
            Assert.Empty(plans.GetInterPlanBySFNull("01").Rows);
            Assert.Single(plans.GetInterPlanByChsCode("amx").Rows);
            Assert.Single(plans.GetInterPlan("01").Rows);
            // A plan line is read back into the plan grid and becomes a draft line of a receipt.
            Assert.Equal(12, Convert.ToInt32(plans.GetInterPlan().Rows[0]["InCount"]));
            // InStorageFCD reads the same plan table, and ToInStorage turns its row into a draft
            // with Count taken from InCount, worker Admin and today's InDate.
            InStorage s = inStorage.ToInStorage(inStorage.GetInterPlan().Rows[0]);
            Assert.Equal(12, s.Count);
            Assert.Equal("Admin", s.Worker);
            Assert.Equal(DateTime.Today, s.InDate);
            Assert.Equal(1, plans.DeleteInterPlan("6901", "阿莫西林"));

            // Herbal plans use ID instead of BarCode, and ProductionAreaCode instead of the
            // factory and form codes.
            InterChsPlan chs = plans.ToInterChsPlan(Row("ID", "41", "ChsCode", "DG", "InCount", "3", "Name", "当归", "InPrice", null, "ProductionAreaCode", "甘肃",
                "Standards", "片", "SupplyFactoryCode", "000002", "TypeCode", "01", "UnitCode", "000001"));
            Assert.Equal(1, plans.InsertInterChsPlan(chs));
            Assert.True(plans.IsInterChsPlanExistName("41", "当归"));
            Assert.Single(plans.GetInterChsPlanBySF("01", "000002").Rows);
            Assert.Single(plans.GetInterChsPlanByChsCode("dg").Rows);
            chs.Name = "全当归";
            // Like the draft overload, this update finds the plan by its old ID and name, so the
            // name can change.
            Assert.Equal(1, plans.UpdateInterChsPlan(chs, "41", "当归"));
            Assert.Equal("41", plans.GetInterChsPlan("01").Rows[0]["ID"]);
            Assert.Equal("全当归", inStorage.ToInChsStorage(inStorage.GetInterChsPlan().Rows[0]).Name);
            // With no arguments the herbal plan delete clears the table, here one row.
            Assert.Equal(1, plans.DeleteInterChsPlan());
        }

        [Fact]
        public void J21_StockFiguresForPlanning()
        {
            // 6901 holds 5 and 6902 holds 30; while only 6901 has limits set, only 6901 is listed
            // for planning.
            Receive("6901", 5);
            Receive("6902", 30);
            MdcRoomView room = inStorage.GetMdcRoomView("6901");
            room.MinStorage = 10;
            room.MaxStorage = 20;
            storage.UpdateMdcRoom(room);
            DataTable dt = plans.GetInPlanRoom();
            Assert.Single(dt.Rows);
            Assert.Equal("6901", dt.Rows[0]["BarCode"]);
            // The suggested InCount fills up to the maximum: a limit of 20 minus 5 held gives 15.
            Assert.Equal(15, Convert.ToInt32(dt.Rows[0]["InCount"]));
            Assert.Single(plans.GetInPlanRoom("01").Rows);
            Assert.Empty(plans.GetInPlanRoom("02").Rows);
            // With MaxStorage left unset, the suggestion fills up to the minimum instead: 40 minus
            // 30 held gives 10.
            MdcRoomView noMax = inStorage.GetMdcRoomView("6902");
            noMax.MinStorage = 40;
            storage.UpdateMdcRoom(noMax);
            Assert.Equal(10, Convert.ToInt32(plans.GetInPlanRoom().Select("BarCode='6902'")[0]["InCount"]));

            // Herbs follow the same rule: a maximum of 9 minus 3 held gives 6.
            ReceiveChs("41", 3);
            MdcChsRoomView chs = inStorage.GetMdcChsRoomView("41");
            chs.MinStorage = 5;
            chs.MaxStorage = 9;
            storage.UpdateMdcChsRoom(chs);
            dt = plans.GetInChsPlanRoom();
            Assert.Single(dt.Rows);
            Assert.Equal(6, Convert.ToInt32(dt.Rows[0]["InCount"]));
            Assert.Single(plans.GetInChsPlanRoom("01").Rows);
        }
    }
}
