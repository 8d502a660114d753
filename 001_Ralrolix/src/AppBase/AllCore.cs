/*
 * Holds process-wide static values that other code reads directly: a connection token and a page
 * index that any code may overwrite, readonly key strings, form and field identifier strings
 * grouped by form, a page-size string, and the shared SqlSugarScope database client. Every
 * readonly member is set once when the type is initialized and cannot change at run time, so a new
 * value needs a code change. The client's connection string comes from the RALROLIX_DB environment
 * variable when it is set, and otherwise from the literal in the initializer.
 */
using Ralrolix.AppBase;
using Ralrolix.AppBase.Dtos.SqlSugar;
using Ralrolix.AppBase.Models;
using SqlSugar;
using System;

namespace AppBase
{
    /// <summary>
    /// 全局公共资源配置
    /// </summary>
    public class AllCore
    {

       
        /// <summary>
        /// 连接id
        /// </summary>
        public static object systemtoken { get; set; }

        /// <summary>
        /// Unlike the members around it, this is a writable field rather than readonly, and it
        /// holds a string rather than a number. Being static, one value is shared by every thread
        /// and request in the process, so a value one caller writes is what the next reader sees
        /// until it is overwritten. Callers that need a number must parse it.
        /// </summary>
        public static string pageindex;

        #region 渠道三方筛选
        /// <summary>
        /// 推送微信工作通知应用的Key
        /// </summary>
        public static readonly string appTypes = "YOUR_APP_TYPE";

        /// <summary>
        /// APP的secretKey
        /// </summary>
        public static readonly string systemTokens = "YOUR_SYSTEM_TOKEN";

        /// <summary>
        /// 渠道客户推送到SCRM的参数
        /// </summary>
        public static readonly string apiKey = "YOUR_API_KEY";
        /// <summary>
        /// Declared readonly alongside apiKey in the same region. appTypes and systemTokens above
        /// hold the same text as appType and systemToken below, but they are separate members, so
        /// changing one leaves its twin as it was.
        /// </summary>
        public static readonly string apiSecret = "YOUR_API_SECRET";
        #endregion
        /// <summary>
        /// 推送微信工作通知应用的Key
        /// </summary>
        public static readonly string appType = "YOUR_APP_TYPE";
        /// <summary>
        /// APP的secretKey
        /// </summary>
        public static readonly string systemToken = "YOUR_SYSTEM_TOKEN";


        /// <summary>
        /// 推送微信工作通知应用的Key
        /// </summary>
        public static readonly string appType_AMP = "YOUR_APP_TYPE_AMP";
        /// <summary>
        /// APP的secretKey
        /// </summary>
        public static readonly string systemToken_AMP = "YOUR_SYSTEM_TOKEN_AMP";

        /// <summary>
        /// 推送微信工作通知应用的Key
        /// </summary>
        public static readonly string appType_SCP = "YOUR_APP_TYPE_SCP";
        /// <summary>
        /// APP的secretKey
        /// </summary>
        public static readonly string systemToken_SCP = "YOUR_SYSTEM_TOKEN_SCP";

        /// <summary>
        /// 用于注册的微信公司维护的员工信息
        /// </summary>
        public static readonly string userid = "YOUR_USER_ID";

        /// <summary>
        /// One form id followed by fifteen field ids, ending at field_isSync. Nothing in this class
        /// links a field id to a form id; the grouping exists only in where they are declared, so
        /// callers choose the pair. Each value is a plain string whose exact spelling and case are
        /// kept as written.
        /// </summary>
        public static readonly string formid_SCP = "FORM-0A966I814U7VIZI754F5S5BSH2PL2SJ96DUVKP1";
        public static readonly string field_title = "textField_krylujv2";
        public static readonly string field_number = "textField_krzxgapw";
        public static readonly string field_personCount = "numberField_krylujvm";
        public static readonly string field_addressSCP = "addressField_kvvz13pe";
        public static readonly string field_timeSCP = "cascadeDateField_kvvz13pd";
        public static readonly string field_addssqSCP = "addressField_kvzyio72";
        public static readonly string field_applyPersonUserId = "textField_kv09yuhm";
        public static readonly string field_typeSCP = "selectField_kw0ctaq6";
        public static readonly string field_joinTypeSCP = "selectField_kw0d0xd2";
        public static readonly string field_present = "selectField_kvzzsasx";
        public static readonly string field_proQuyu = "tableField_kvzyio73";
        public static readonly string field_proNumber = "textField_kvzyio74";
        public static readonly string field_proName = "textField_kvzyio76";
        public static readonly string field_proCount = "numberField_kvzyio75";
        public static readonly string field_isSync = "textField_kw1xsb9q";

        /// <summary>
        /// Thirteen field ids follow this form id, from field_userid to field_state. formid_person
        /// here and formid_Person further down differ only in the case of one letter. C# treats
        /// them as two members with different values, so a slip in case silently selects the other
        /// form.
        /// </summary>
        public static readonly string formid_person = "FORM-NI866SB1Y8VRAQI02PL8E6B7T4DI2WKD5O4RKG2";
        public static readonly string field_userid = "textField_kuz77yjy";
        public static readonly string field_manager = "textField_kuz77yjz";
        public static readonly string field_personPhone = "textField_kuz77yk0";
        public static readonly string field_entryDate = "dateField_kuz77yk1";
        public static readonly string field_personName = "textField_kr4o5g73";
        public static readonly string field_SAPCode = "textField_ks785d32";
        public static readonly string field_workSpace = "textField_kr4o5g74";
        public static readonly string field_postLevel = "selectField_kr4o5g76";
        public static readonly string field_costCenter = "textField_ks785d39";
        public static readonly string field_jobTitle = "textField_ks785d3a";
        public static readonly string field_personDept = "textField_ks785d3b";
        public static readonly string field_jobNumber = "textField_kuz77yk2";
        /// <summary>
        /// field_state, field_custState and field_contactState hold three different values, so the
        /// group a name comes from decides the field id.
        /// </summary>
        public static readonly string field_state = "textField_kuz7ojm6";


        #region 经销商
        /// <summary>
        /// 经销商
        /// </summary>
        public static readonly string formid_distributionCust = "FORM-4H866491ULMUE80Q01N2Y553AZ3Y2LXMZC0VKV2";
        #endregion


        #region 渠道客户
        /// <summary>
        /// 渠道客户
        /// </summary>
        public static readonly string formid_channelCust = "FORM-QL966X81ALMUDT0K4XW6IBR6WAY639RYLC0VKU5";
        /// <summary>
        /// Both formid_channelCust and formid_terminalCust come before the fifteen field ids from
        /// field_custCode to field_custDistributor. The code does not say which of the two forms
        /// these fields belong to, so a caller must pick the form id itself.
        /// </summary>
        public static readonly string formid_terminalCust = "FORM-BY866R81BMMU48C14JWD0B2702YK3T014D0VKC3";
        public static readonly string field_custCode = "textField_kv0cmg9c";
        public static readonly string field_custName = "textField_ks8m5t9r";
        public static readonly string field_province = "textField_kv0cmg9n";
        public static readonly string field_custSAPCode = "textField_ks8m5t9q";
        public static readonly string field_salesUserId = "textField_kuwbzddu";
        public static readonly string field_salesName = "textField_kuwbzddv";
        public static readonly string field_custState = "textField_kv0cmg9l";
        public static readonly string field_custCity = "textField_kv0cmg9o";
        public static readonly string field_custArea = "textField_kv0cmg9m";
        public static readonly string field_custAddress = "textField_kv0cmg9e";
        public static readonly string field_custNature = "textField_kv0cmg9q";
        public static readonly string field_custPhone = "textField_kv0cmg9r";
        public static readonly string field_custBu = "textField_kv0cmg9k";
        public static readonly string field_custPostCode = "textField_kv0cmg9p";
        public static readonly string field_custDistributor = "textField_kv0cmg9d";
        #endregion
        #region  经销商客户-联系人
        /// <summary>
        /// 经销商客户-联系人
        /// </summary>
        public static readonly string formid_contact = "FORM-3K966J81KMMU9X0LZ1BNDUJEZOMW1BMMYC0VKS4";
        /// <summary>
        /// Ten field ids follow formid_contact. Some names echo names in other groups: field_sales
        /// sits beside field_salesName, and field_contactSalesUserId beside field_salesUserId. Each
        /// still carries its own value, so taking a name from the wrong group gives a different
        /// field id.
        /// </summary>
        public static readonly string field_buName = "textField_kv0cypwo";
        public static readonly string field_companyName = "textField_kv0d1d6x";
        public static readonly string field_companyCode = "textField_kv0d1d71";
        public static readonly string field_contactName = "textField_kv0d1d6z";
        public static readonly string field_contactPhone = "textField_kv0d1d70";
        public static readonly string field_email = "textField_kv0d1d6y";
        public static readonly string field_contactState = "textField_kv0d1d72";
        public static readonly string field_sales = "textField_kv0d6421";
        public static readonly string field_contactSalesUserId = "textField_kv0d6422";
        public static readonly string field_area = "textField_kv0d6423";
        #endregion

        #region ICS礼品
        /// <summary>
        /// ICS积分商城礼品表单，每个sku一条
        /// </summary>
        public static readonly string formid_proFormId = "FORM-7J866K91QWNUB2RK8XJ5MD3HQ4LR2TTS6CHKSR1";
        /// <summary>
        /// Six field ids for the form declared above. field_proNameICS and field_proName in the
        /// first group hold different values, as do field_proId and field_proNumber.
        /// </summary>
        public static readonly string field_proId = "textField_ksh2hmug";
        public static readonly string field_proNameICS = "textField_ksh2hmuh";
        public static readonly string field_proPrice = "numberField_ksh2hmui";
        public static readonly string field_proState = "textField_ksh2hmuj";
        public static readonly string field_proIsUsing = "textField_ksh2hmuk";
        public static readonly string field_proSkuCount = "textField_ksh2hmul";
        #endregion

        /// <summary>
        /// 分页 每页最大条数
        /// </summary>
        public static readonly string pageSize = "100";

        /// <summary>
        /// Two field ids follow this form id. field_perNameApply and field_timeApply are separate
        /// from field_perName and field_time in the region below, which hold different values.
        /// </summary>
        public static readonly string formid_PerfundApply = "FORM-TD666Z91DUGPIEOV2WVQDA4GYDZ33MMU3ARNKC3";
        public static readonly string field_perNameApply = "textField_kntp1w6a";
        public static readonly string field_timeApply = "dateField_kntp1w69";
        #region 基金底表
        /// <summary>
        /// 表单id
        /// </summary>
        public static readonly string formid_PerfundBottom = "FORM-P6666791MU1RSD6GZXJK13BF9AS5249BJWYPK71";
        /// <summary>
        /// 身份证字段id
        /// </summary>
        public static readonly string field_perName = "textField_kpxqypi8";
        /// <summary>
        /// 日期字段id
        /// </summary>
        public static readonly string field_time = "dateField_kphx2b0f";
        /// <summary>
        /// uuid字段id
        /// </summary>
        public static readonly string field_uuid = "textField_kq38x1oy";
        /// <summary>
        /// 部门字段id
        /// </summary>
        public static readonly string field_dept = "departmentSelectField_kphx2b0p";
        #endregion


        /// <summary>
        /// formid_OpenStore has one field id declared after it. Like every form id here it is a
        /// plain string, so the compiler cannot catch a field id passed where a form id is
        /// expected.
        /// </summary>
        public static readonly string formid_OpenStore = "FORM-H1A66MA12MPQ4M9A5FED3CJLWAZJ295WHMNPK5L";
        public static readonly string field_OpsStoreName = "selectField_kpetjduq";

        /// <summary>
        /// Six field ids follow formid_Dazhong. field_dazhongName holds the same value as
        /// field_store_0 further down, so the two names give equal strings even though they are
        /// declared under different form ids.
        /// </summary>
        public static readonly string formid_Dazhong = "FORM-LX966J71XHOPLIVU01ZNQBRJRFHQ3FTZH91OKL2";
        public static readonly string field_dazhongName = "textField_kov92xkk";
        public static readonly string field_Name = "selectField_ko19ib0k";
        public static readonly string field_numberSCP = "textField_ko2poh0w";
        public static readonly string field_jingli = "employeeField_ko2mhiuz";
        public static readonly string field_phones = "textField_kov882qh";
        public static readonly string field_isSendInfo = "selectField_kov0ozgq";

        /// <summary>
        /// 三次元回调后，将数据同步到二次元
        /// </summary>
        public static readonly string formid_Person = "FORM-8K966U719DNPITXGWFU0PTETR1XY1GIEPPZNKE1";
        /// <summary>
        /// field_phone and field_name are the field ids declared after formid_Person. field_name is
        /// unrelated to field_Name in the formid_Dazhong group, which holds a different value.
        /// </summary>
        public static readonly string field_phone = "textField_knzqccuw";
        public static readonly string field_name = "employeeField_kom8tuog";

        /// <summary>
        /// 品牌审核，同步数据到二次元
        /// </summary>
        public static readonly string formid_Brand = "FORM-L5666S81WANPEENBYPHQK35RW21H34PTBHZNKD1";
        /// <summary>
        /// The eight brand fields are numbered 1 to 8 without gaps rather than named, so only
        /// callers give each one its meaning.
        /// </summary>
        public static readonly string field_Brand_1 = "textField_knzhc5y9";
        public static readonly string field_Brand_2 = "textField_knzhc5ya";
        public static readonly string field_Brand_3 = "selectField_knzhc5yb";
        public static readonly string field_Brand_4 = "employeeField_korxaehw";
        public static readonly string field_Brand_5 = "textField_knzhc5yd";
        public static readonly string field_Brand_6 = "textField_knzhc5ye";
        public static readonly string field_Brand_7 = "selectField_kojglgis";
        public static readonly string field_Brand_8 = "selectField_knzhc5yx";

        /// <summary>
        /// 联盟商开发申请，同步数据到二次元
        /// </summary>
        public static readonly string formid_alliance_business = "FORM-JS666LB1D9NPOERVZKHQ9D9YYIKT1ISS9LZNKB2";
        /// <summary>
        /// Six numbered field ids, 1 to 6, for the form id declared above.
        /// </summary>
        public static readonly string field_alliance_business_1 = "textField_knzl9vqv";
        public static readonly string field_alliance_business_2 = "textField_knzm1uyv";
        public static readonly string field_alliance_business_3 = "textField_knzm1uyy";
        public static readonly string field_alliance_business_4 = "textField_knzm1uyw";
        public static readonly string field_alliance_business_5 = "textareaField_knzm1uyx";
        public static readonly string field_alliance_business_6 = "employeeField_komf5q35";

        /// <summary>
        /// 门店运营申请，同步数据到二次元
        /// </summary>
        public static readonly string formid_store = "FORM-JT966RA1P9NP57LP4U7AM5IQLAEM2Q7WKHZNKC2";
        /// <summary>
        /// The store fields run from 0 to 20 but skip 2. In its place sits field_store_idBrand,
        /// whose value is field_store_1's value with "_id" appended. field_store_0 repeats
        /// field_dazhongName's value, and field_store_isYingye closes the group.
        /// </summary>
        public static readonly string field_store_0 = "textField_kov92xkk";
        public static readonly string field_store_1 = "selectField_knzhkzn5";//品牌名称
        public static readonly string field_store_idBrand = "selectField_knzhkzn5_id";//品牌名称ID
        public static readonly string field_store_3 = "selectField_knzhkzn6";
        public static readonly string field_store_4 = "employeeField_ko2gume4";
        public static readonly string field_store_5 = "employeeField_knzhkznx";
        public static readonly string field_store_6 = "textField_knzhkzn9";
        public static readonly string field_store_7 = "selectField_knzhkzna";
        public static readonly string field_store_8 = "textField_knzhkznb";
        public static readonly string field_store_9 = "textField_knzhkznc";
        public static readonly string field_store_10 = "textField_knzhkznd";
        public static readonly string field_store_11 = "dateField_knzhkzno";
        public static readonly string field_store_12 = "numberField_knzhkzni";
        public static readonly string field_store_13 = "numberField_knzhkznj";
        public static readonly string field_store_14 = "numberField_knzhkznk";
        public static readonly string field_store_15 = "numberField_knzhkznm";
        public static readonly string field_store_16 = "numberField_knzhkznn";
        public static readonly string field_store_17 = "textField_knzla1k1";
        public static readonly string field_store_18 = "textareaField_kpgaj8g4";
        public static readonly string field_store_19 = "textField_knzla1jv";
        public static readonly string field_store_20 = "textField_knzla1jw";
        public static readonly string field_store_isYingye = "textField_kpns034y";//是否选择营业


        /// <summary>
        /// One client for the whole process, built the first time AllCore is used; a SqlSugarScope,
        /// so requests on other threads each work through a client and connection of their own.
        /// IsAutoCloseConnection true closes the connection after each operation;
        /// InitKeyType.Attribute reads keys from entity attributes; PgSqlIsAutoToLower false sends
        /// table and column names as written, so their case must match PostgreSQL.
        /// </summary>
        public static readonly SqlSugarScope SqlContext = new SqlSugarScope(
            new ConnectionConfig()
            {
                ConfigId = AppSettings.MainDB.ToLower(),
                ConnectionString = Environment.GetEnvironmentVariable("RALROLIX_DB") ?? "PORT=1921;DATABASE=app_db;HOST=db.example;PASSWORD=YOUR_PASSWORD;USER ID=YOUR_USER"
,
                DbType = DbType.PostgreSQL,
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute,
                MoreSettings = new ConnMoreSettings()
                {
                    PgSqlIsAutoToLower = false,
                }
            });

    }
}
