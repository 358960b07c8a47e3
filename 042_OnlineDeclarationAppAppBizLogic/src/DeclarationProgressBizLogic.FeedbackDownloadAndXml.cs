/*
 * Fetches feedback forms, business receipts and other receipts for a declaration and writes them
 * to a per-user feedback folder. It also holds helpers that unescape and rebuild
 * declaration-detail XML text and that update a detail row. DownLoad_YSB picks a download call by
 * business type and reads the status head and first data record from the JSON reply. It passes the
 * file body to DownLoadFK, which builds a path under GetFKDirectory, checks it with IsInFolder and
 * stores the resulting path in SysInformation.ycFKPath.
 */
using Entities.EVBEVELEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Entities;
using ETRIMP_Common;
using EvmeBex;
using System.IO;
using Entities.YCSBEntities;
using DDIT.OnlineDeclare;
using System.Runtime.CompilerServices;
using CaldaNia;
using Newtonsoft.Json.Linq;
using ETRIMP_BusinessLogic;
using DetailEntities;
using Newtonsoft.Json;
using DeclarationPlatform;



namespace OnlineDeclarationAppAppBizLogic
{ 
/// <summary>
/// 报关进度页面 
/// </summary>
public partial class DeclarationProgressBizLogic
{
    #region 写入报关进度状态
    /// <summary>
    /// 根据唯一编号下载相应的业务回执或反馈表
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="filename"></param>
    /// <param name="ywlx"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DownLoad_YSB(string guid, string filename, string ywlx, string id)
    {
        string fkxxstr = string.Empty;
        string cpcode = GlobalSystemParam.Cpcode;
        JObject jsonnew = null;
        string ErrorMsg = string.Empty;

        // In single-window mode the receipt is fetched by id alone, and guid, filename and the
        // JSON reply below are not used.
        if (CommonFunctions.JudgeSignleWindow())
        {
            SysInformation.ycFKPath = DownLoadFKByID(id, ywlx, out ErrorMsg);
            if (!string.IsNullOrEmpty(ErrorMsg))
            {
                throw new Exception(ErrorMsg);
            }
            return;
        }

        // Only these three business types start a download; any other ywlx leaves jsonnew null,
        // which throws just below.
        if (ywlx == CommonEnum.YcsbYwlxEnum._0.ToString())
        {
            jsonnew = (JObject)YSBDownload.ysbdownload(cpcode, guid);//获取表
        }
        else if (ywlx == CommonEnum.YcsbYwlxEnum._1.ToString())//业务回执
        {
            jsonnew = (JObject)YSBDownload.ywhzdown(cpcode, guid);//获取表
        }
        else if (ywlx == CommonEnum.YcsbYwlxEnum._10.ToString())
        {
            jsonnew = (JObject)YSBDownload.jshzdownload(cpcode, guid);//获取表
        }

        if (jsonnew == null)
        {
            throw new Exception("申报单暂未查询到相关状态信息或回执！");
        }

        RtnStatusInfo retdev = JsonConvert.DeserializeObject<RtnStatusInfo>(jsonnew.GetValue("RTN_HEAD").ToString());
        // Any return code other than "000" aborts with the server's own message as the exception
        // text.
        if (retdev.RTN_CODE != "000")
        {
            ErrorMsg = retdev.RTN_MSG;
            throw new Exception(ErrorMsg);
        }

        JArray jstr = JArray.Parse(jsonnew.GetValue("DATA").ToString());
        // Only the first DATA element is read. An empty FILENAME leaves fkxxstr empty, which ends
        // in the same exception as a missing reply.
        if (jstr.Count > 0)
        {
            JObject item = JObject.Parse(jstr[0].ToString());
            if (item.GetValue("FILENAME").ToString().Length > 0)
            {
                filename = item.GetValue("FILENAME").ToString();
                fkxxstr = item.GetValue("FILEBODY").ToString();
            }
        }

        if (!string.IsNullOrEmpty(fkxxstr))
        {
            // DownLoadFK returns an empty string when writing fails, so ycFKPath can be empty
            // without an exception here.
            SysInformation.ycFKPath = DownLoadFK(fkxxstr, filename);
        }
        else
        {
            throw new Exception("申报单暂未查询到相关状态信息或回执！");
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string DownLoadFK(string fkxxstr,string filename)
    {
        string path;
        string fkDirectory = GetFKDirectory();
        // The two error file names keep their name. Any other name drops its last four characters
        // and gains a timestamp and ".fk", so "abc.xml" becomes something like
        // "abc20240101120000.fk".
        if (filename == Error_File_Name_WM|| filename == Error_File_Name_SC)
        {
            path = fkDirectory + "\\" + filename;
        }
        else
        {
            path = fkDirectory + "\\" + filename.Substring(0, filename.Length - 4).ToString() + (modDateTime.Now.ToString("yyyyMMddHHmmss") + ".fk");
        }
        
        try
        {
            // This rejects names whose resolved path leaves the feedback folder, such as names
            // containing "..\". The exception is caught below and turned into an empty return.
            if (!IsInFolder(fkDirectory, path))
            {
                throw new Exception("反馈文件名无效：" + filename);
            }
            byte[] myData = (byte[])modString.StringToByte(fkxxstr);
            // A null byte array skips the write, but the path is still returned as if a file had
            // been saved.
            if (myData != null)
            {
                using (MemoryStream ms = new MemoryStream(myData))
                {
                    using (FileStream fs = new FileStream(path, FileMode.Create))
                    {
                        ms.WriteTo(fs);
                    }
                }
            }
            return path;
        }
        catch (Exception ex)
        { 
          modDebug.ExceptionHandle(ex, "DownLoadYSB.添加附件");
          return string.Empty;
        }
    }

    private static bool IsInFolder(string folder, string path)
    {
        string baseFull = Path.GetFullPath(folder + "\\");
        string full = Path.GetFullPath(path);
        return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetFKDirectory()
    {
        // The result is "" when no FKPath is configured and null when an exception occurs, so
        // callers get two different empty results.
        string path = "";
        try
        {
            string fkPath = new CommonXmlManager().FKPath;
            if (string.IsNullOrEmpty(fkPath))
            {
                path = "";
            }
            else if (fkPath.EndsWith("\\" + @GlobalSystemParam.GetUserInfo().Userzh))
            {
                path = fkPath;
            }
            else if (fkPath.EndsWith("\\"))
            {
                path = fkPath + @GlobalSystemParam.GetUserInfo().Userzh;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            else
            {
                path = fkPath + "\\" + @GlobalSystemParam.GetUserInfo().Userzh;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
        }
        catch (Exception ex)
        {
            modDebug.ExceptionHandle(ex, "GetFKDirectory");
            return null;
        }
        return path;
    }

    /// <summary>
    /// 创建备份文件夹
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <param name="hide"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Create_folder(string path,string name,bool hide)
    {
        // The hide flag is not used, and an existing folder is returned unchanged.
        string fileFullPath = path + "\\" + name;
        if (Directory.Exists(fileFullPath)==false)
        {
            Directory.CreateDirectory(fileFullPath);
        }
        return fileFullPath;
        
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public List<string> Fk_Decry_zip(string srcPath, string tarPath, ref int result)
    {
        #region 复制文件路径到remoteFolder目录
        // The substring keeps the leading backslash of the file name. "C:\a\b.fk" copied to
        // tarPath "D:\r" gives "D:\r\b.fk", and any existing copy is overwritten.
        string newpath = tarPath + srcPath.Substring(srcPath.LastIndexOf("\\"));   //获取移动到RemoteFolder文件路径新路新路径
        File.Copy(srcPath, newpath, true);   //将文件复制到RemoteFolder
        #endregion
        List<string> tczip = new List<string>();
        // result is always reset to 0, whatever FkEncodeSbFile returns.
        result = 0;
        tczip = ETRIMP_Common.CommonFunctions.FkEncodeSbFile(srcPath, newpath, tarPath);

        return tczip;
    }

    #endregion

    #region 申报单明细表XML读存方法
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int ToInt(string str)
    {
        // Only the exact empty string maps to 0; any other non-numeric text makes int.Parse throw.
        if (str == "")
        {
            return 0;
        }
        return int.Parse(str);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string Del_sql_tab(string tabname)
    {
        // This only builds the statement text and does not run it.
        return "drop table " + tabname;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string SolveXml(string filename)
    {
        string textLine = string.Empty;
        StreamReader sr = new StreamReader(filename);
        try
        {
            textLine = sr.ReadToEnd();
        }
        finally
        {
            sr.Dispose();
        }
        StringBuilder strB = new StringBuilder();
        // Every "</" is swapped for a marker character so the text can be split at each closing
        // tag. Each piece then runs from the previous closing tag to the next one.
        textLine = textLine.Replace("</", "☆");
        string[] strOutputArray = textLine.Split('☆');  //按结束标记分隔
        bool noEndTag;
        string tagName;
        string head;
        string value;
        int i;
        // Each pass rebuilds piece i and adds back "</", and the last piece is appended after the
        // loop. For "<a>x&amp;y</a>", the pieces are "<a>x&amp;y" and "a>", and the output is
        // "<a>x&y</a>".
        for (i = 0; i < strOutputArray.Length - 1; i++)
        {
            noEndTag = false;
            // If the next piece has no ">", one is appended so the tag name can be cut out. That
            // piece is trimmed back after use, and no "</" is written for it.
            if (strOutputArray[i + 1].IndexOf(">") < 0)
            {
                strOutputArray[i + 1] = strOutputArray[i + 1] + ">";
                noEndTag = true;
            }
            tagName = strOutputArray[i + 1].Substring(0, strOutputArray[i + 1].IndexOf(">"));
            head = "";
            value = "";
            if (strOutputArray[i].IndexOf("<" + tagName + ">") >= 0)
            {
                // head runs up to and including "<tag>", and value is the text after it, which
                // alone is unescaped. For "<a>x&amp;y" with tagName "a", head is "<a>" and value
                // becomes "x&y".
                head = strOutputArray[i].Substring(0, strOutputArray[i].IndexOf("<" + tagName + ">") + tagName.Length + 2);
                value = strOutputArray[i].Substring(strOutputArray[i].IndexOf("<" + tagName + ">") + tagName.Length + 2);
            }
            else
            {
                // When the matching opening tag is not in this piece, the whole piece is kept and
                // nothing is unescaped.
                head = strOutputArray[i];
                value = "";
            }
            value = ReplaceXml(value);
            if (noEndTag)
            {
                strB.Append(head + value);
                strOutputArray[i + 1] = strOutputArray[i + 1].Substring(0, strOutputArray[i + 1].IndexOf(">"));
            }
            else
            {
                strB.Append(head + value + "</");
            }
        }
        strB.Append(strOutputArray[strOutputArray.Length - 1]);
        return strB.ToString();
    }

    /// <summary>
    /// 替换XML中的特殊字符
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string ReplaceXml(string input)
    {
        // Null input is returned as null.
        if (input != null)
        {
            // "&amp;" is replaced first, so an input of "&amp;nbsp;" turns into "&nbsp;" and then
            // into a space.
            input = input.Replace("&amp;", "&");
            input = input.Replace("&#92;", @"\");
            input = input.Replace("&nbsp;", " ");
            input = input.Replace("&enter;", "\r\n");//将服务端读入的数据中的&enter;替换为\r\n
        }
        return input;
    }
    #endregion

    /// <summary>
    /// 修改报关明细的预录号
    /// </summary>
    /// <param name="ycsblsh_ID"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int Update_read_ym(string ycsblsh_ID)
    {
        // Single quotes are doubled so the id stays inside its SQL string literal. A null id joins
        // the SQL as an empty string, so the condition becomes ycsblsh_id=''.
        string safeId = ycsblsh_ID == null ? null : ycsblsh_ID.Replace("'", "''");
        // The detail table name comes from the current declaration type setting. Read_only_02 is
        // set to the value from GetYm.
        string sql = "update " + GlobalSystemParam.GetSmallTypeByBigType(BigType.ImportExportDeclare, GlobalSystemParam.urm_declaretype).Mx_tab + " set Read_only_02='" + ETRIMP_Common.CommonFunctions.GetYm() + "' where ycsblsh_id='" + safeId + "'";
        // The return value is whatever ExecuteNonQuery reports for the update.
        return dataOperate.ExecuteNonQuery(sql);
    }

}


}
