/*
 * Exercises the base-data facades against the fresh database that DbTest rebuilds for every test:
 * dictionary entries and their codes, the DictionaryMdc and DictionaryMdcChs dictionaries, supply
 * factories and their offered items, seeded lists and trees, and grid totals. Rows are written
 * through one facade and read back through others (BaseInfoFCD, InterPlanFCD, InStorageFCD,
 * CommonFCD), so each test also checks that these facades agree. Expected counts and codes rest on
 * the seed data of the schema script, and new IDs are counted up from the maxima that the facades
 * report.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Model;
using Xunit;

namespace CalmeVik.GBMMS.Tests
{
    public class BaseDataTests : DbTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these facades, and the database that
        /// DbTest sets up, are new every time.
        /// </summary>
        private BaseInfoFCD baseInfo = new BaseInfoFCD();
        private InterPlanFCD interPlan = new InterPlanFCD();

        [Fact]
        public void J7_BaseEntries()
        {
            // The X/DW list already holds two entries on a fresh database, so this new name gets
            // the next code, 000003.
            string code = baseInfo.GetDictionaryCode('X', "DW", "支");
            Assert.Equal("000003", code);
            // Asking again for a name that exists returns the code it already has; GetMaxCode
            // stays at 3, so no row is added.
            Assert.Equal(code, baseInfo.GetDictionaryCode('X', "DW", "支"));
            Assert.True(baseInfo.IsExistName('X', "DW", "支"));
            // Names are looked up per MdsType, so the same name under 'Z' is not found.
            Assert.False(baseInfo.IsExistName('Z', "DW", "支"));
            Assert.Equal(3, baseInfo.GetMaxCode('X', "DW"));
            // Row 2 is the entry just added, and its ChsCode is the single letter made from its
            // one-character name.
            Assert.Equal("Z", baseInfo.GetBaseInfos('X', "DW").Rows[2]["ChsCode"]);
            // These names give one letter per character: six letters for the six-character name
            // and two for the two-character one.
            baseInfo.GetDictionaryCode('Z', "CD", "甘肃岷县茯苓");
            baseInfo.GetDictionaryCode('Z', "CD", "川芎");
            // A character outside GB2312 keeps itself.
            baseInfo.GetDictionaryCode('Z', "CD", "中藥");
            Assert.Equal(new[] { "GSMXFL", "CX", "Z藥" }, baseInfo.GetBaseInfos('Z', "CD").Rows.Cast<DataRow>().Select(r => r["ChsCode"].ToString()).ToArray());

            // Name and ChsCode both change here, so Update and Delete must find the entry by its
            // type pair and Code; after the delete the list is back to its two seeded rows.
            BaseInfo entry = new BaseInfo { MdsType = "X", NodeType = "DW", Code = code, Name = "板", ChsCode = "B" };
            Assert.Equal(1, baseInfo.Update(entry));
            Assert.True(baseInfo.IsExistName('X', "DW", "板"));
            Assert.Equal(1, baseInfo.Delete(entry));
            Assert.Equal(2, baseInfo.GetBaseInfos('X', "DW").Rows.Count);
            Assert.Equal(1, baseInfo.Insert(new BaseInfo { MdsType = "X", NodeType = "GY", Code = "000001", Name = "华北制药", ChsCode = "HBZY" }));
            Assert.Equal("华北制药", baseInfo.GetBaseInfos('X', "GY").Rows[0]["Name"]);
        }

        [Fact]
        public void J8_WesternDictionary()
        {
            // On an empty table GetDictionaryMdcMaxNo is 0, so max + 1 gives ID 1, and ToChsCode
            // turns the name into AMXL.
            DictionaryMdc mdc = new DictionaryMdc { ID = baseInfo.GetDictionaryMdcMaxNo() + 1, BarCode = "6901", Name = "阿莫西林", ChsCode = Tool.ToChsCode("阿莫西林"), Standards = "0.25g*24", ProductionFactoryCode = "000001" };
            Assert.Equal(1, baseInfo.Insert(mdc));
            Assert.Equal(1, baseInfo.GetDictionaryMdcMaxNo());
            Assert.True(baseInfo.IsExistDictionaryMdc("6901"));
            // Name, Standards and ProductionFactoryCode together identify an entry, so changing
            // only Standards gives no match.
            Assert.True(baseInfo.IsExistDictionaryMdc("阿莫西林", "0.25g*24", "000001"));
            Assert.False(baseInfo.IsExistDictionaryMdc("阿莫西林", "0.5g*12", "000001"));
            // The lowercase partial text amx still finds the uppercase code AMXL.
            Assert.Equal("AMXL", baseInfo.GetDictionaryMdcByChsCode("amx").Rows[0]["ChsCode"]);
            Assert.Single(interPlan.GetDictionaryMdcByChs("AMXL").Rows);
            Assert.Single(new InStorageFCD().GetDictionaryMdcByBarCode("6901").Rows);
            Assert.Single(baseInfo.GetNewDictionaryMdc().Rows);

            // Update cannot find the row by Standards, since that is the field being changed; the
            // barcode lookup then shows the new value.
            mdc.Standards = "0.5g*12";
            Assert.Equal(1, baseInfo.Update(mdc));
            Assert.Equal("0.5g*12", baseInfo.GetDictionaryMdcByBarCode("6901").Rows[0]["Standards"]);
            Assert.Equal(1, baseInfo.DeleteDictionaryMdc(mdc.ID));
            Assert.Empty(baseInfo.GetDictionaryMdc().Rows);
        }

        [Fact]
        public void J9_HerbalDictionary()
        {
            DictionaryMdcChs chs = new DictionaryMdcChs { ID = baseInfo.GetDictionaryMdcChsMaxNo() + 1, Name = "当归", ChsCode = Tool.ToChsCode("当归"), Standards = "片", ProductionAreaCode = "甘肃", UnitCode = "000001" };
            Assert.Equal(1, baseInfo.Insert(chs));
            // Here the identifying key has four parts, including the unit, so only a different
            // UnitCode makes the check false.
            Assert.True(baseInfo.IsExistDictionaryMdcChs("当归", "片", "甘肃", "000001"));
            Assert.False(baseInfo.IsExistDictionaryMdcChs("当归", "片", "甘肃", "000002"));
            Assert.Equal("DG", baseInfo.GetDictionaryMdcChsByChsCode("dg").Rows[0]["ChsCode"]);
            // A single leading letter is enough for this lookup to find DG.
            Assert.Single(interPlan.GetDictionaryMdcChsByChs("D").Rows);
            Assert.Single(new InStorageFCD().GetDictionaryMdcChsByChsCode("DG").Rows);
            Assert.Single(baseInfo.GetNewDictionaryMdcChs().Rows);

            chs.Name = "全当归";
            Assert.Equal(1, baseInfo.Update(chs));
            Assert.Equal("全当归", baseInfo.GetDictionaryMdcChs().Rows[0]["Name"]);
            Assert.Equal(1, baseInfo.DeleteDictionaryMdcChs(chs.ID));
            // Once the table is empty again, the max number falls back to 0.
            Assert.Equal(0, baseInfo.GetDictionaryMdcChsMaxNo());
        }

        [Fact]
        public void J10_SupplyFactories()
        {
            // Both factories offer the same barcode, so deleting one of them shows which offered
            // item is left.
            SupplyFactoryMdc sf = new SupplyFactoryMdc { SupplyFactoryCode = "000001", Name = "华北制药", LinkMan = "王" };
            Assert.Equal(1, interPlan.InsertSupplyFactoryMdc(sf));
            Assert.Equal(1, interPlan.InsertSupplyFactoryMdc(new SupplyFactoryMdc { SupplyFactoryCode = "000002", Name = "哈药" }));
            interPlan.InsertSupplyMdc(new SupplyMdc { ID = 1, SupplyFactoryCode = "000001", BarCode = "6901", Price = 5 });
            interPlan.InsertSupplyMdc(new SupplyMdc { ID = 2, SupplyFactoryCode = "000002", BarCode = "6901", Price = 6 });
            sf.Phone = "123";
            Assert.Equal(1, interPlan.UpdateSupplyFactoryMdc(sf));
            Assert.Equal("123", interPlan.GetSupplyFactoryMdc().Rows[0]["Phone"]);

            // The delete goes through BaseInfoFCD; afterwards the first offered row listed is
            // expected to be ID 2, the item of 000002.
            baseInfo.DeleteSupplyFactoryMdc("000001");
            Assert.False(interPlan.IsExistSupplyFactory("000001"));
            Assert.True(interPlan.IsExistSupplyFactory("000002"));
            Assert.Equal(2, interPlan.GetSupplyMdc("where 1=1").Rows[0]["ID"]);
            // This overload takes a where-clause fragment instead of a code and returns 1 for the
            // one factory it removes.
            Assert.Equal(1, interPlan.DeleteSupplyFactoryMdc(" where SupplyFactoryCode='000002'"));
            Assert.Empty(interPlan.GetSupplyFactoryMdc().Rows);

            Assert.Equal(1, interPlan.InsertSupplyFactoryMdcChs(new SupplyFactoryMdc { SupplyFactoryCode = "000001", Name = "亳州药材" }));
            interPlan.InsertSupplyMdcChs(new SupplyMdcChs { ID = 1, SupplyFactoryCode = "000001", ChsMdcID = "1" });
            Assert.True(interPlan.IsExistSupplyFactoryChs("000001"));
            Assert.Equal(1, interPlan.UpdateSupplyFactoryMdcChs(new SupplyFactoryMdc { SupplyFactoryCode = "000001", Name = "亳州" }));
            Assert.Equal("亳州", interPlan.GetSupplyFactoryMdcChs().Rows[0]["Name"]);
            // Deleting the Chs factory also empties its SupplyMdcChs rows, as the next two asserts
            // show.
            baseInfo.DeleteSupplyFactoryMdcChs("000001");
            Assert.Empty(interPlan.GetSupplyFactoryMdcChs().Rows);
            Assert.Empty(interPlan.GetSupplyMdcChs("where 1=1").Rows);
            // With no filter given, the delete removes the single row present and returns 1.
            interPlan.InsertSupplyFactoryMdcChs(new SupplyFactoryMdc { SupplyFactoryCode = "000003" });
            Assert.Equal(1, interPlan.DeleteSupplyFactoryMdcChs());
        }

        [Fact]
        public void J11_SupplierQuotedItems()
        {
            // The test numbers offered items as GetMaxID + 1; GetMaxID is 0 on an empty table, so
            // the IDs come out as 1 and then 2.
            Assert.Equal(0, interPlan.GetMaxID());
            SupplyMdc item = new SupplyMdc { ID = interPlan.GetMaxID() + 1, SupplyFactoryCode = "000001", BarCode = "6901", Name = "阿莫西林", Price = 5.5f };
            Assert.Equal(1, interPlan.InsertSupplyMdc(item));
            interPlan.InsertSupplyMdc(new SupplyMdc { ID = interPlan.GetMaxID() + 1, SupplyFactoryCode = "000002", BarCode = "6902" });
            Assert.Equal(2, interPlan.GetMaxID());
            item.Price = 4.5f;
            Assert.Equal(1, interPlan.UpdateSupplyMdc(item));
            // GetSupplyMdcByID takes the ID as a string.
            Assert.Equal(4.5f, interPlan.GetSupplyMdcByID("1").Rows[0]["Price"]);
            Assert.Single(interPlan.GetSupplyMdc(" where SupplyFactoryCode='000002'").Rows);
            // One item is removed by ID and the other by where clause, which leaves nothing for
            // the unfiltered listing.
            Assert.Equal(1, interPlan.DeleteSupplyMdcByID("1"));
            Assert.Equal(1, interPlan.DeleteSupplyMdc(" where SupplyFactoryCode='000002'"));
            Assert.Empty(interPlan.GetSupplyMdc("where 1=1").Rows);

            // Chs offered items are numbered from their own counter, GetMaxChsID, which also
            // starts at 0.
            SupplyMdcChs chs = new SupplyMdcChs { ID = interPlan.GetMaxChsID() + 1, SupplyFactoryCode = "000001", ChsMdcID = "7", Name = "当归", Price = 0.2f };
            Assert.Equal(1, interPlan.InsertSupplyMdcChs(chs));
            chs.Price = 0.3f;
            Assert.Equal(1, interPlan.UpdateSupplyMdcChs(chs));
            Assert.Equal(0.3f, interPlan.GetSupplyMdcChsByID("1").Rows[0]["Price"]);
            Assert.Single(interPlan.GetSupplyMdcChs(" where SupplyFactoryCode='000001'").Rows);
            Assert.Equal(1, interPlan.GetMaxChsID());
            Assert.Equal(1, interPlan.DeleteSupplyMdcChsByID("1"));
            // This returns 0 because the only row for 000001 was already removed by ID just above.
            Assert.Equal(0, interPlan.DeleteSupplyMdcChs(" where SupplyFactoryCode='000001'"));
        }

        [Fact]
        public void J12_ListsAndTrees()
        {
            // Tree and list contents come from the seeded database, and each node's Tag holds its
            // type code.
            TreeNode root = CommonFCD.GetMdcNodes();
            Assert.Equal(new[] { "西药", "中成药" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("000001", root.Nodes[0].Tag);
            Assert.Equal("中草药", CommonFCD.GetMdcChsNodes().Nodes[0].Text);
            Assert.Equal("000002", CommonFCD.GetMdsType()[1].Code);
            Assert.Equal("瓶", CommonFCD.GetMdsUnit()[1].Name);
            Assert.Equal("克", CommonFCD.GetMdsChsUnit()[0].Name);
            Assert.Equal("胶囊", CommonFCD.GetMdsDrugForm()[1].Name);
            Assert.Equal("采购入库", CommonFCD.GetInStorageType()[0].Name);
            Assert.Equal("中草药", CommonFCD.GetMdsChsType()[0].Name);
            // These calls add one X/GY, one Z/GY and one X/WL entry; each list below then reports
            // exactly one name, so the X and Z lists are read separately.
            baseInfo.GetDictionaryCode('X', "GY", "华北制药");
            baseInfo.GetDictionaryCode('Z', "GY", "亳州药材");
            baseInfo.GetDictionaryCode('X', "WL", "一分店");
            Assert.Equal("华北制药", CommonFCD.GetMdsSupplyFactory().Single().Name);
            Assert.Equal("亳州药材", CommonFCD.GetMdsChsSupplyFactory().Single().Name);

            Bind[] types = interPlan.GetAutoPlanType();
            // The list starts with a * entry ahead of the two type codes.
            Assert.Equal(new[] { "*", "000001", "000002" }, types.Select(b => b.Code));
            Assert.Equal(2, interPlan.GetAutoChsPlanType().Length);

            OutStorageFCD outStorage = new OutStorageFCD();
            Assert.Equal("门市", outStorage.GetOutStorage().Single().Name);
            Assert.Equal("一分店", outStorage.GetMdcConnectShop().Single().Name);
            // Connected shops come from the X/WL entry added above, and the Z side has none.
            Assert.Empty(outStorage.GetMdcChsConnectShop());
            SellMedicineFCD sell = new SellMedicineFCD();
            Assert.Equal(new[] { "现金", "会员卡" }, sell.GetMdsJS().Select(b => b.Name));
            Assert.Equal(2, sell.GetMdsChsJS().Length);
            StorageManageFCD storage = new StorageManageFCD();
            Assert.Equal(new[] { "零售价", "会员价" }, storage.GetPriceType().Select(b => b.Name));
            // StorageManageFCD gives plain names here rather than Bind entries.
            Assert.Equal(new[] { "门市" }, storage.GetOutStorage());
        }

        [Fact]
        public void J13_GridTotals()
        {
            // With AllowUserToAddRows turned off, the grid has no blank new row, so only the three
            // added rows are summed.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add("Fraction", "Fraction");
            grid.Columns.Add("SUM", "SUM");
            grid.Columns.Add("Cost", "Cost");
            grid.Rows.Add(1.5f, 2, 10.25f);
            grid.Rows.Add(null, 3, 4.75f);
            grid.Rows.Add(0.5f, null, null);
            // Empty cells add nothing: Fraction is 1.5 + 0.5 = 2, SUM is 2 + 3 = 5 with ints read
            // as floats, and Cost is 10.25 + 4.75 = 15.
            Assert.Equal(2f, CommonFCD.GetFraction(grid));
            Assert.Equal(5f, CommonFCD.GetSum(grid));
            Assert.Equal(15f, CommonFCD.GetCost(grid));
        }

        [Fact]
        public void ChsCodeSearchIsPrefixUnlessFuzzy()
        {
            baseInfo.Insert(new DictionaryMdc { ID = 1, BarCode = "6901", Name = "阿莫西林", ChsCode = "AMXL" });
            // ChsCodeLike is static and outlives this test, so its old value is saved and restored
            // in finally.
            bool like = SysDispositionFCD.ChsCodeLike;
            try
            {
                // With the setting off, matching is by prefix: mx lies inside AMXL and finds
                // nothing, while am starts it and finds the row.
                SysDispositionFCD.ChsCodeLike = false;
                Assert.Empty(baseInfo.GetDictionaryMdcByChsCode("mx").Rows);
                Assert.Single(baseInfo.GetDictionaryMdcByChsCode("am").Rows);
            }
            finally
            {
                SysDispositionFCD.ChsCodeLike = like;
            }
        }
    }
}
