/*
 * Builds SQL text and reads or writes a few settings and lookup rows, either through the
 * dataOperate and dataOperate2 members or through a new CustomsDeclarationDataAccess created on
 * each call. Some methods only assemble statements: Upd_lj returns its SQL for the caller to
 * collect, and UpdateNsbData and InsertQkshHhcbData pass such lists on unchanged. The two
 * LoadEntities methods read EntitiesFields.xml from the icons folder under the application base
 * directory. They turn the matching entities elements into nested dictionaries keyed by each
 * element's attributename attribute. The remaining helpers read single settings, copy typed lists
 * into an existing DataTable, store the KAK_PWD value according to the version type, and ping a
 * host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using DataAccess_CustomsDeclaration;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System.IO;
using Entities;
using DetailEntities.SC;
using System.Text;

namespace DradaZo
{
     public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// Upd_lj returns SQL text and runs nothing itself. sb_ym must have at least four
        /// characters, or Substring throws. For example, "202305" gives 2023, which is at least
        /// 2022, so the SQL is "update T set tshz_fkid_year=2023 where tshz_fk_ID='k'". For
        /// "202112" the year 2021 is too low, so tshz_fkid_year is set to null instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 更新数据表中的列表
    /// </summary>
    /// <param name="tabName">表名</param>
    /// <param name="sb_ym">tshz按照年月进行查询</param>
    /// <param name="keyValue">主键值</param>
    /// <param name="keyName">索引，默认tshz_fk_id</param>
    /// <returns></returns>
    public string Upd_lj(string tabName,string sb_ym,string keyValue,string keyName="tshz_fk_ID")
    {
            string Sql;
            // Single quotes are doubled so that keyValue stays inside one quoted literal, and a
            // null keyValue turns into an empty string. tabName and keyName are inserted exactly
            // as given.
            var safeKeyValue = (keyValue ?? "").Replace("'", "''");
            if (sb_ym.Substring(0, 4).ToInt() >= 2022)
                Sql = "update " + tabName + " set tshz_fkid_year=" + sb_ym.Substring(0, 4).ToInt() + " where " + keyName + "='" + safeKeyValue + "'";
            else
                Sql = "update " + tabName + " set tshz_fkid_year=null where " + keyName + "='" + safeKeyValue + "'";

            return Sql;
    }
    /// <summary>
    /// The list is handed to UserDefineExecute unchanged, and each entry is a SQL statement built
    /// by the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 更新内数保内容
    /// </summary>
    /// <param name="list"></param>
    public void UpdateNsbData(List<string> list)
	{
	   dataOperate.UserDefineExecute(list);

	}

    /// <summary>
    /// The query goes through ExcuteSQL and the int it returns is discarded, so no dz_code value
    /// reaches the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 根据付款类型执行对账代码查询
    /// </summary>
    /// <param name="fklx"></param>
    public void Set_dzcode(string fklx)
    {
            // A null fklx is compared as an empty string.
            var fklxValue = (fklx ?? "").Replace("'", "''");
            string Sql = @"select dz_code from nbs_dzcx_TSHZ where tshz_fklx ='" + fklxValue + "'";


        dataOperate.ExcuteSQL(Sql);
    }

    /// <summary>
    /// The statement is passed through unchanged, so any quoting of values is left to the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 查询第一行第一列的值
    /// </summary>
    /// <param name="sql"></param>
    /// <returns></returns>
    public object Get_First_Column(string sql)
    {
        return dataOperate.FirstColumn(sql);

    }

    
    /// <summary>
    /// Returns null when the XML file cannot be loaded, which is distinct from an empty dictionary,
    /// meaning no element matched.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 加载实体到字典 TOFixed
    /// </summary>
    /// <param name="entityName">实体名称</param>
    /// <param name="languageName">字段名称</param>
    /// <returns>< 修改字段，<属性，修改后名称>></returns>
    public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName,string languageName)
    {
        Dictionary<string, Dictionary<string, string>> dicentity = new Dictionary<string, Dictionary<string, string>>();
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icons\\EntitiesFields.xml");
        XmlDocument xmldoc = new XmlDocument();
        try
        {
            xmldoc.Load(path);
        }
        catch
        {
            return null;
        }
        try
        {    XmlElement xmlelement = xmldoc.DocumentElement;
            if (xmlelement != null)
            {
                XmlNodeList localNodes;

                // "bgd".Contains(entityName) is true whenever entityName is a substring of "bgd",
                // for example "bgd", "bg", "gd" or "". Those names are matched on name alone,
                // while any other name must also carry the current version type in its sbtype
                // attribute. A null entityName throws here, and the error is rethrown by the outer
                // catch.
                if ("bgd".Contains(entityName))
                {
                   localNodes = xmlelement.SelectNodes("//entities[@name='" + entityName + "']");
                }
                else
                {
                     localNodes = xmlelement.SelectNodes("//entities[@sbtype='" + GlobalSystemParam.CurrentSBVersionType + "' and @name='" + entityName + "']");
                }

                if (localNodes != null)
                    foreach (XmlElement entities in localNodes)
                    {
                        // Each element's attributes become the inner dictionary. languageName is
                        // an XPath relative to the element, and the matching node's InnerText is
                        // added under that key, so Add throws if an attribute already uses that
                        // name.
                        var lstAttri = entities.Attributes.Cast<XmlAttribute>().ToDictionary(d => d.Name, v => v.Value);
                            if (entities.SelectSingleNode(languageName) != null)
                            {
                                var node = entities.SelectSingleNode(languageName);
                                if (node != null)
                                    lstAttri.Add(languageName, node.InnerText);
                            }

                        // The outer key is the attributename attribute. Two matches with the same
                        // value, or an element without that attribute, throw, and the error is
                        // rethrown as a plain Exception whose message is the full exception text.
                        dicentity.Add(entities.Attributes["attributename"].Value, lstAttri);

                    }
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.ToString(), ex);
        }
        return dicentity;
    }

      /// <summary>
      /// Works like LoadEntitiesDictionary, except that entityName is compared with the sbtype
      /// attribute rather than name, so every entity of that type is gathered.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 加载实体到字典 TOExport
    /// </summary>
    /// <param name="entityName">实体名称</param>
    /// <param name="languageName">字段名称</param>
    /// <returns>< 修改字段，<属性，修改后名称>></returns>
    public Dictionary<string, Dictionary<string, string>> LoadEntitiesExportDictionary(string entityName, string languageName)
    {
        Dictionary<string, Dictionary<string, string>> dicentity = new Dictionary<string, Dictionary<string, string>>();
        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "icons\\EntitiesFields.xml");
        XmlDocument xmldoc = new XmlDocument();
        try
        {
            xmldoc.Load(path);
        }
        catch
        {
            return null;
        }
        try
        {    XmlElement xmlelement = xmldoc.DocumentElement;
            if (xmlelement != null)
            {
                XmlNodeList localNodes = xmlelement.SelectNodes("//entities[@sbtype='" + entityName + "']");
                if (localNodes != null)
                    foreach (XmlElement entities in localNodes)
                    {
                        var lstAttri = entities.Attributes.Cast<XmlAttribute>().ToDictionary(d => d.Name, v => v.Value);
                        if (entities.SelectSingleNode(languageName) != null)
                        {
                            var node = entities.SelectSingleNode(languageName);
                            if (node != null)
                                lstAttri.Add(languageName, node.InnerText);
                        }

                        dicentity.Add(entities.Attributes["attributename"].Value, lstAttri);

                    }
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.ToString(), ex);
        }
        return dicentity;
    }
	
	/// <summary>
    /// 获取JSMODE值
    /// </summary>
    /// <returns></returns>
    //查询工网审批选型的JSMODE字段的值
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetJsMode()
    {
        // Starts as "", so "" is returned when neither query yields a value.
        var  Jsmode = "";
        var Sql = dataOperate2.FirstColumn("select JSMODE from copParam ");

        if (Sql != null)
            Jsmode = Sql.ToString();

        // A non-null result here replaces the value read from copParam.
        Sql = dataOperate2.FirstColumn("UNREADABLE_JSMODE_QUERY");

        if (Sql != null)
            Jsmode = Sql.ToString();

        return Jsmode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 获取FlGlcd的值
    /// </summary>
    /// <returns></returns>
    public string GetFlglcd()
    {
        // Same pattern as GetJsMode: the copParamedi value, when present, overrides the copParam
        // value, and "" is returned when neither has one.
        var Flglcd = "";
        var Sql = dataOperate2.FirstColumn(@"select FLGLCD from copParam ");

        if (Sql != null)
            Flglcd = Sql.ToString();

         Sql = dataOperate2.FirstColumn("select FLGLCD from copParamedi ");

        if (Sql != null)
            Flglcd = Sql.ToString();
        return Flglcd;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 获取JLMODE的值 0-一般贸易，1-集中申报
    /// </summary>
    /// <returns></returns>
    public string  GetJlMode()
    {
        // Unlike GetJsMode and GetFlglcd, the result stays null rather than "" when copParam
        // yields nothing.
        string Jlmode = null;
        var Sql = dataOperate2.FirstColumn("select JLMODE from copParam ");

        if (Sql != null)
            Jlmode = Sql.ToString();

        return Jlmode;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 获取易单必填项菜单
    /// </summary>
    /// <returns></returns>
    public IList<YdCode> GetYdcodeShydfk()
    {
        var Sql = "";
        // Only WithInner uses the jydjkb / 2-TSHZSH filter, and every other version type gets
        // dzxbd / 8-SHGLYZ.
        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.WithInner)
        {
            Sql = "select * from YdCode where YDQD='jydjkb' and YDGZ='2-TSHZSH'";
        }
        else
        {
            Sql = "select * from YdCode where YDQD='dzxbd' and YDGZ='8-SHGLYZ'";
        }
        return dataOperate2.QueryData<YdCode>(Sql);
        
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 提示比对的表信息
    /// </summary>
    /// <returns></returns>
    public IList<xxbq_fk> GetXxbqFkInfo()
    {
        // Returns every row of xxbq_fk without a filter.
        var Sql = @"select * from xxbq_fk ";
        return dataOperate2.QueryData<xxbq_fk>(Sql);
    }

    /// <summary>
    /// Adds one row per item to the passed table and returns that same instance, or returns it
    /// unchanged for an empty list. Properties are taken from the first item's runtime type and
    /// reused for all items, so every item should have that type. Properties without a same-named
    /// column are skipped, and columns without a matching property keep their defaults.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
    {
        if (list.Count > 0)
        {
            var properties = list[0].GetType().GetProperties();
            for (var i = 0; i < list.Count; i++)
            {
                var rowData = designateTable.NewRow();
                foreach (var property in properties)
                {
                    if (designateTable.Columns.Contains(property.Name))
                    {
                        var value = property.GetValue(list[i], null);
                        rowData[property.Name] = value;
                    }

                    // Non-nullable DateTime properties are then overwritten with "yyyy-MM-dd
                    // HH:mm:ss" text. A DateTime? property has the type name "Nullable`1", so it
                    // keeps its raw value.
                    if (designateTable.Columns.Contains(property.Name) && property.PropertyType.Name == "DateTime")
                    {
                        var dateTime = Convert.ToDateTime(property.GetValue(list[i], null));
                        rowData[property.Name] = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                }

                designateTable.Rows.Add(rowData);
            }
        }

        return designateTable;

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 获取报关单自动截单KAKPWD值
    /// </summary>
    /// <returns></returns>
    public string GetCaPassword()
    {
        // A new data-access object is created on each call, and the value is read through it.
        var DB = new CustomsDeclarationDataAccess();
        var kak_pwd = DB.GetCaPassword();
        return kak_pwd;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 保存截单
    /// </summary>
    /// <returns></returns>
    public int SaveCaPassword(string kak_pwd)
    {
        // For the New version type, row ID 1 of hz_kjkwd is updated if it exists and inserted
        // otherwise. Other types only update an existing KAK_PWD row in XTPZ, so nothing is
        // written when that row is missing. The result of ExcuteSQL is returned.
        string Sql;
        var safePwd = (kak_pwd ?? "").Replace("'", "''");

        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.New)
            Sql = "if exists (select 1 from hz_kjkwd where ID =1) update hz_kjkwd set KAK_PWD ='" + safePwd +
                  "' where ID = 1 else insert into hz_kjkwd values('" + safePwd + "',1,1)";
        else
            Sql = "update XTPZ  SET XTPZ_VALUE = '" + safePwd + "' WHERE XTPZ_ID = 'KAK_PWD'";

        
         return dataOperate.ExcuteSQL(Sql);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// ping IP
    /// </summary>
    /// <returns></returns>
    public  bool PingIpOrDomainName(string strIpOrDName)
        {
            // Sends an empty payload with DontFragment set and a 120 ms timeout, and only a
            // Success status gives true. Any exception, such as an unresolvable name or a null or
            // empty argument, gives false.
            try
            {
                    var pingSender = new System.Net.NetworkInformation.Ping(); //创建Ping对象
                    var options = new PingOptions();
                    options.DontFragment = true;
                    var data = "";
                    var buffer = Encoding.ASCII.GetBytes(data); //将字符串转换为字节数组
                    var timeout = 120; //超时时间，120毫秒
                    var reply = pingSender.Send(strIpOrDName, timeout, buffer, options); //发送Ping
                    var reStr = reply?.Status.ToString();

                    if (reStr == "Success")
                        return true;
                    else
                        return false;

            }
            catch (System.Exception)
            {
                return false;
            }
            
        }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public int InsertCKTS(DataTable nrTable,bool isC)
    {
        // isC is forwarded unchanged to a new data-access object.
        var DB = new CustomsDeclarationDataAccess();
        return DB.InsertCKTS(nrTable, isC);

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 获取报关单自动报关单号
    /// </summary>
    /// <returns></returns>
    public string GetBgdNo()
    {
        // Reads the number through a new data-access object created on each call.
        var DB = new CustomsDeclarationDataAccess();
        var kak_pwd = DB.GetBgdNo();
        return kak_pwd;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 获取出口报关单日期 
    /// </summary>
    /// <returns></returns>
    public DateTime  GetCkbgdData()
    {
        var Data = "select bgrq from bgd_ck ";
        // Uses bgd_ck; the first row's bgrq is parsed into a DateTime. With no rows (no value, or the local
        // database's "0") or no readable date, DateTime.MinValue is returned.
        var first = dataOperate.FirstColumn(Data);
        DateTime date;
        // TryParse only decides the branch, and the returned value comes from the ToDate call
        // below on the same text.
        if (first == null || !DateTime.TryParse(first.ToString(), out date))
            return DateTime.MinValue;
        return Data.ToDate(first.ToString());

    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    /// <summary>
    /// 将内容更新到海关回复添加表里面
    /// </summary>
    /// <param name="list"></param>
    public void InsertQkshHhcbData(List<string> list)
    {
        // Same as UpdateNsbData: the caller's statements are forwarded unchanged to
        // UserDefineExecute.
        dataOperate.UserDefineExecute(list);

    }


    }
}
