/*
 * Runs Program.SyncPresent against the catalogue file and reads the resulting form records back,
 * checking that SKUs are added, updated and delisted, and that a failed run leaves records as they
 * were. The test edits the catalogue between runs and always restores the original text in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppBase;
using HH.Project.Utils;
using Newtonsoft.Json.Linq;
using Ralrolix.SyncPresentFromICS;
using Xunit;

namespace Ralrolix.Tests
{
    /// <summary>
    /// Runs the sync against the stand-in server that scripts/test.sh starts, whose ICS catalogue
    /// is the file ICS_DATA_FILE.
    /// </summary>
    public class SyncPresentTests
    {
        /// <summary>
        /// Reads pages of 100 until an empty page, then keys the records by product id;
        /// ToDictionary throws on a duplicate id, so a sync that adds a record twice fails here.
        /// </summary>
        private static Dictionary<string, JObject> FormRecords()
        {
            var records = new List<JObject>();
            for (int page = 1; ; page++)
            {
                var data = (JArray)JObject.Parse(PublicOptions.GetListDetails(AllCore.formid_proFormId, page.ToString(), "100"))["result"]["data"];
                if (data.Count == 0)
                {
                    return records.ToDictionary(r => (string)r[AllCore.field_proId]);
                }
                records.AddRange(data.Select(d => (JObject)d["formData"]));
            }
        }

        [Fact]
        public void SyncAddsUpdatesAndDelists()
        {
            string file = Environment.GetEnvironmentVariable("ICS_DATA_FILE");
            string original = File.ReadAllText(file);
            try
            {
                Program.SyncPresent();
                var records = FormRecords();
                // The first run creates one record per SKU in the unedited catalogue: six ids
                // across three products.
                Assert.Equal(new[] { "10011", "10012", "10021", "10022", "10023", "10031" }, records.Keys.OrderBy(k => k));
                JObject cup = records["10012"];
                Assert.Equal(new[] { "定制保温杯 黑色 500ml", "1200", "上架", "启用", "25" }, new[] { AllCore.field_proNameICS,
                    AllCore.field_proPrice, AllCore.field_proState, AllCore.field_proIsUsing, AllCore.field_proSkuCount }.Select(f => (string)cup[f]));
                Assert.Equal("下架", (string)records["10031"][AllCore.field_proState]);

                // Removes the third SKU of the second product and sets the first one's stock to 7;
                // the asserts below expect these to be 10023 and 10021.
                JObject catalogue = JObject.Parse(original);
                var bagSkus = (JArray)catalogue["JsonData"][1]["List_ProductSku"];
                bagSkus[2].Remove();
                bagSkus[0]["StockCount"] = "7";
                File.WriteAllText(file, catalogue.ToString());
                Program.SyncPresent();

                records = FormRecords();
                // The count stays at 6, so a SKU that left the catalogue keeps its record and is
                // switched to the delisted state instead of being deleted.
                Assert.Equal(6, records.Count);
                Assert.Equal("7", (string)records["10021"][AllCore.field_proSkuCount]);
                Assert.Equal("下架", (string)records["10023"][AllCore.field_proState]);
                Assert.Equal("上架", (string)records["10022"][AllCore.field_proState]);

                // With JsonData null the sync must throw, and the unchanged state of 10022 shows
                // nothing was delisted on the way.
                File.WriteAllText(file, "{\"JsonData\":null}");
                Assert.Throws<InvalidOperationException>(Program.SyncPresent);
                Assert.Equal("上架", (string)FormRecords()["10022"][AllCore.field_proState]);
            }
            finally
            {
                // Restoring the file keeps later runs starting from the same catalogue even after
                // a failed assert.
                File.WriteAllText(file, original);
            }
        }
    }
}
