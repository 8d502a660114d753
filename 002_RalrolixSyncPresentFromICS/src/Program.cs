/*
 * Pulls every gift product from ICS, flattens each product's SKUs into rows, reads every record of
 * a Yida form page by page, and matches the two sets by SKU id. SKUs found only in ICS become new
 * form records, and SKUs found in both get their name, price, state and stock overwritten. Codes
 * found only in Yida are marked 下架. Main logs the start and end and calls SyncPresent once; an
 * exception there is logged and rethrown, so the exit call is not reached. Each run rebuilds both
 * lists from scratch.
 */
using AppBase;
using HH.Project.Utils;
using HH.Project.Utils.Http;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralrolix.SyncPresentFromICS
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("同步开始");
            HH.Project.Utils.Log.LogHelper.WriteLog(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "ICS礼品数据同步到宜搭 开始");
            Console.WriteLine("正在同步礼品数据到宜搭，请勿关闭！");
            SyncPresent();
            HH.Project.Utils.Log.LogHelper.WriteLog(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "ICS礼品数据同步到宜搭 结束");
            Console.WriteLine("同步完成");
            Environment.Exit(0);
        }
        /// <summary>
        /// 同步礼品
        /// </summary>
        public static void SyncPresent()
        {
            // Any exception ends the run early; it is logged and thrown on, so the run fails
            // and records after the failure point stay unsynced until the next run.
            try
            {
                //获取ICS全部礼品
                List<ProductModel> listICS = new List<ProductModel>();
                // A reply without a JsonData list throws, so a failed query delists no form record.
                HttpRequestHelper.ContentModel content = HttpRequestHelper.QueryProduct();
                List<HttpRequestHelper.ProductDetailsModel> jsonDataList = content.JsonData ?? throw new InvalidOperationException("ICS礼品查询未返回礼品列表");
                if (jsonDataList.Count > 0)
                {
                    foreach (var item in jsonDataList)
                    {
                        foreach (var sku in item.List_ProductSku)
                        {
                            // One row is made per SKU, not per product: a product with two SKUs
                            // gives two rows named "ProductName SkuName", sharing the product's
                            // IntegralPrice and status. ProductStatus 1 maps to 上架 and any other
                            // value to 下架.
                            listICS.Add(new ProductModel()
                            {
                                skuId = sku.ProductSkuID.ToString(),
                                name = item.ProductName + " " + sku.SkuName,
                                count = sku.StockCount,
                                price = item.IntegralPrice,
                                state = item.ProductStatus == 1 ? "上架" : "下架",
                                isUsing = "启用"
                            });
                        }
                    }
                }

                //获取宜搭的全部礼品sku
                bool hasMorePages = true;
                int i = 1;
                List<idcodeModel> yidaList = new List<idcodeModel>();
                while (hasMorePages)
                {
                    // The page number is also written into AllCore.pageindex. It starts at 1 and
                    // advances only after a non-empty page.
                    string result = PublicOptions.GetListDetails(AllCore.formid_proFormId, AllCore.pageindex = i.ToString(), AllCore.pageSize);
                    var response = JsonConvert.DeserializeObject<resultData>(result);
                    var list = response.result.data;
                    // Paging stops only when a page comes back empty; a null result or data list
                    // throws here and the run fails.
                    if (list.Count() != 0)
                    {
                        foreach (var item in list)
                        {
                            // code holds the SKU id kept in the form's text field, and it is the
                            // key matched against the ICS skuId.
                            yidaList.Add(new idcodeModel()
                            {
                                yidaId = item.formInstId,
                                code = item.formdata.textField_ksh2hmug
                            });
                        }
                        i++;
                    }

                    if (list.Count() == 0)
                    {
                        hasMorePages = false;
                    }
                }




                // The three lists are set differences built with List.Contains. For example, ICS
                // {A,B} and Yida {B,C} give add {A}, update {B} and delist {C}.
                var codeListICS = listICS.Select(s => s.skuId).ToList();
                var codeListYida = yidaList.Select(s => s.code).ToList();
                var addSkuId = codeListICS.Where(w => !codeListYida.Contains(w)).ToList();
                var updateSkuId = codeListICS.Where(w => codeListYida.Contains(w)).ToList();
                var delistSkuId = codeListYida.Where(w => !codeListICS.Contains(w)).ToList();
                Console.WriteLine("添加数量" + addSkuId.Count());
                Console.WriteLine("更新数量" + updateSkuId.Count());
                Console.WriteLine("需要更新下架数量" + delistSkuId.Count());
                foreach (var item in addSkuId)
                {
                    // This lookup cannot miss, because every id in addSkuId came from listICS.
                    var model = listICS.FirstOrDefault(f => f.skuId == item);
                    var dic = new Dictionary<string, string>
             {
                 {AllCore.field_proId??"",item??"" },
                 {AllCore.field_proNameICS??"",model.name??"" },
                 {AllCore.field_proPrice??"",string.Format("{0}",model.price) },
                 {AllCore.field_proState??"",model.state??"" },
                 {AllCore.field_proIsUsing??"",model.isUsing??"" },
                 {AllCore.field_proSkuCount??"",model.count??"" },
             };
                    // An empty id from Add counts as a failure. Only the success message is
                    // skipped; there is no retry, so a failed add is tried again only on the next
                    // run.
                    string yidaId = PublicOptions.Add(AllCore.formid_proFormId, dic);
                    if (yidaId != "")
                    {
                        Console.WriteLine("添加一条成功：" + model.name);
                        HH.Project.Utils.Log.LogHelper.WriteLog("添加一条成功：" + model.name, "OP");
                    }
                }
                foreach (var item in updateSkuId)
                {
                    var model = listICS.FirstOrDefault(f => f.skuId == item);
                    // isUsing is left out of the update, so an existing record keeps whatever 启用
                    // value it already has.
                    var dic = new Dictionary<string, string>
             {
                 {AllCore.field_proId??"",item??"" },
                 {AllCore.field_proNameICS??"",model.name??"" },
                 {AllCore.field_proPrice??"",string.Format("{0}",model.price) },
                 {AllCore.field_proState??"",model.state??"" },
                 {AllCore.field_proSkuCount??"",model.count??"" },
             };
                    // If two form records share a code, only the first one found is updated, and
                    // the other keeps its old values.
                    var yidaId = yidaList.FirstOrDefault(f => f.code == item)?.yidaId ?? "";
                    bool state = PublicOptions.Update(yidaId, dic);
                    if (state)
                    {
                        Console.WriteLine("编辑一条成功：" + model.name);
                        HH.Project.Utils.Log.LogHelper.WriteLog("编辑一条成功：" + model.name, "OP");
                    }
                }
                foreach (var item in delistSkuId)
                {
                    // Delisting changes only the state field, so the record's name, price and
                    // stock stay as last synced.
                    var dic = new Dictionary<string, string>
             {
                 {AllCore.field_proState??"","下架" },
             };
                    var yidaId = yidaList.FirstOrDefault(f => f.code == item)?.yidaId ?? "";
                    bool state = PublicOptions.Update(yidaId, dic);
                    if (state)
                    {
                        Console.WriteLine("需要更新下架数量 一条成功：" + item);
                        HH.Project.Utils.Log.LogHelper.WriteLog("需要更新下架数量 一条成功：" + item, "OP");
                    }
                }




            }
            catch (Exception ex)
            {
                // The full exception text is logged before rethrowing, so the log keeps the stack
                // even though the process then fails.
                HH.Project.Utils.Log.LogHelper.WriteLog(ex.ToString(), "同步礼品数据到宜搭");
                throw;
            }

        }

        /// <summary>
        /// Holds one flattened ICS SKU row as it will be written to the form fields.
        /// </summary>
        public class ProductModel
        {
            public string skuId { get; set; }
            public string name { get; set; }
            public string count { get; set; }
            public decimal price { get; set; }
            public string state { get; set; }
            public string isUsing { get; set; }
        }
        /// <summary>
        /// Pairs a form instance id with the SKU code stored in that record, so updates can find
        /// the instance to edit.
        /// </summary>
        public class idcodeModel
        {
            public string yidaId { get; set; }
            public string code { get; set; }
        }

        /// <summary>
        /// Mirrors only the parts of a list-page reply that are read here; Json.NET ignores any
        /// other JSON fields.
        /// </summary>
        public class resultData
        {
            public dataes result { get; set; }
            public bool success { get; set; }
        }

        public class dataes
        {
            public List<dataModel> data { get; set; }
            public int totalCount { get; set; }
            public int currentPage { get; set; }
        }

        public class dataModel
        {
            public string formInstId { get; set; }
            public formdataModel formdata { get; set; }
        }

        public class formdataModel
        {
            /// <summary>
            /// This field holds the SKU id that links a form record to an ICS SKU.
            /// </summary>
            public string textField_ksh2hmug { get; set; }
        }
    }
}
