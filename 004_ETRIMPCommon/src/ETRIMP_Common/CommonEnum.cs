/*
 * Defines the shared enumerations that the program passes around as typed codes for login modes,
 * declaration and document kinds, feedback types, interface result codes, exchange-rate modes,
 * user rights and other settings. All of them are nested in one class, so callers write
 * CommonEnum.Name.Member. Most enums fix numbers for their first few members and let the rest
 * count on implicitly. An appended member therefore takes the previous value plus one, and
 * inserting a member in the middle shifts every implicit value after it. System.ComponentModel
 * supplies the Description attributes that tag some members with a text label. The same member
 * names recur across enums with different numbers, so converting between enums has to go by name,
 * not by integer.
 */
using System.ComponentModel;

namespace ETRIMP_Common
{
    /// <summary>
    /// Serves only as a container: it declares no fields or methods, just nested enum types, and
    /// SysInformation.IsWM reaches DeclareSystemType through it.
    /// </summary>
    public class CommonEnum
    {
        /// <summary>
        /// 单证模式的表类型
        /// </summary>
        public enum DataExportTempTableEnum
        {
            /// <summary>
            /// 小计数据临时表
            /// </summary>
            SubTotal = 0,

            /// <summary>
            /// 错误单证ID临时表
            /// </summary>
            FpErrorData,
            /// <summary>
            /// Takes the value 2: FpErrorData follows SubTotal = 0 implicitly as 1, and this member
            /// comes one after that.
            /// </summary>
            SubTotalTemp
        }

        /// <summary>
        /// 登陆状态模式
        /// </summary>
        public enum LoginStatus : int
        {
            /// <summary>
            /// 普通模式
            /// </summary>
            NormalClient = 0,

            /// <summary>
            /// 管理员模式
            /// </summary>
            AServer = 1,

            /// <summary>
            /// 监控员模式
            /// </summary>
            AClient = 2,

            /// <summary>
            /// 远程服务器模式
            /// </summary>
            DLServer = 3,

            /// <summary>
            /// 远程监控员模式
            /// </summary>
            DLClient = 4,
            /// <summary>
            /// Members from here on have no explicit value and continue from DLClient = 4. AppLogin
            /// is 5, OnlineLogin 6, and so on down to Agent at 51, so inserting a member above any
            /// of them shifts its number.
            /// </summary>
            AppLogin,
            OnlineLogin,
            OfflineLogin,
            RestoreData,
            /// <summary>
            /// An ordinary member with value 9; C# accepts the Chinese identifier, and ToString
            /// returns exactly this name.
            /// </summary>
            登录成功,
            用户离线登陆状态,
            Cloud,
            ModeLogin,
            未登录,
            Successfully,
            Servernet,
            _ONLINE,
            LocalLogin,
            ServerLogin,
            DatabaseInformationErrorLogin,
            组织模式,
            /// <summary>
            /// Logined (21), Online (23), Login (44) and OnlineLogin (6) are four separate values,
            /// so comparing with one of them never matches the others.
            /// </summary>
            Logined,
            LOGIN_ON_USER,
            Online,
            TempLogin,
            Running,
            已注销,
            Obtained,
            BaseLoad,
            Default,
            Upgraded,
            Register,
            Authentication,
            Single,
            Multiple,
            Offline,
            Connected,
            SeverConnected,
            网络连接异常,
            Sys_Operator,
            申报单位登录,
            Standard,
            Local,
            BackStage,
            Login,
            Continue,
            AgentUser,
            WAN,
            LAN,
            Manual,
            Statistician,
            Agent
        }

        /// <summary>
        /// TS through WZF are fixed at 0 to 4, and the rest count on from 5 (YZQFK) to 15 (松花江码头).
        /// MDT is 1 here, 3 in YcsbYwlxLCIDEnum and 60 in SbType.
        /// </summary>
        public enum YZQFKTypeEnum : int
        {
            TS = 0,
            MDT = 1,
            MTS = 2,
            DZ = 3,
            WZF = 4,
            YZQFK,
            出口退单,
            对照单,
            TSFK,
            DZFK,
            WZFTSFK,
            BussinessInfomation,
            RYCHZQ,
            放行指令,
            示范风格,
            松花江码头
        }

        #region 易企申报扩展判断属性
        /// <summary>
        /// 易企申报的单证类型
        /// </summary>
        public enum YcsbDzType
        {
            /// <summary>
            /// The Description text is attribute metadata only; the value itself is the number.
            /// LLJG is 0 here, 15 in YcsbYwlxLCIDEnum and 34 in SbType, so casting a value from one
            /// of these enums to another lands on a different member.
            /// </summary>
            [Description("来料加工免税证明申请")]
            LLJG = 0,

            [Description("来料加工证明核销证明申请")]
            LLHX = 1,

            [Description("退运已补税（未退税）证明申请")]
            TGBS = 2,

            [Description("委托出口货物证明申请")]
            WTCK = 3,

            [Description("代理出口货物证明申请")]
            DLZM = 4,

            [Description("出口转内销证明申请")]
            CK2NX = 5,
            [Description("出口卷烟免税核销申报")]
            JYHX = 6,
            [Description("准予免税购进出口卷烟证明申请")]
            ZYJY = 7,
            /// <summary>
            /// These four continue at 8 through 11 and, unlike the eight document kinds above them,
            /// carry no Description attribute.
            /// </summary>
            All,
            Declare,
            Payment,
            Refund
        }
        /// <summary>
        /// 业务类型编码
        /// </summary>
        public enum YcsbYwlxLCIDEnum
        {
            /// <summary>
            /// Members come in pairs that share one Description: an even value for the coded name
            /// and the next odd value for the short name. For example, A0301001 = 0 and MTS = 1
            /// both read 退免税, so the Description alone cannot tell which member of a pair it came
            /// from.
            /// </summary>
            [Description("退免税")]
            A0301001 = 0,
            [Description("退免税")]
            MTS = 1,
            [Description("免抵退")]
            A0305001 = 2,
            [Description("免抵退")]
            MDT = 3,
            [Description("代理出口")]
            A0201001 = 4,
            [Description("代理出口")]
            DLZM = 5,

            [Description("委托出口")]
            A0201003 = 6,
            [Description("委托出口")]
            WTCK = 7,

            [Description("出口转内销")]
            A0201004 = 8,
            [Description("出口转内销")]
            CK2NX = 9,

            [Description("退运补税")]
            A0201005 = 10,
            [Description("退运补税")]
            TGBS = 11,

            [Description("来料核销")]
            A0203001 = 12,
            [Description("来料核销")]
            LLHX = 13,

            [Description("来料加工")]
            A0203002 = 14,
            [Description("来料加工")]
            LLJG = 15,

            [Description("出口卷烟免税核销")]
            A0205001 = 16,
            [Description("出口卷烟免税核销")]
            JYHX = 17,

            [Description("准予免税购进卷烟证明")]
            A0205002 = 18,
            [Description("准予免税购进卷烟证明")]
            ZYJY = 19,

            [Description("电子信息查询")]
            A0401001 = 20,
            [Description("电子信息查询")]
            XXCX = 21,

            [Description("无信息备案")]
            A0402001 = 22,
            [Description("无信息备案")]
            WUXX = 23,

            [Description("延期申报")]
            A0405001 = 24,
            [Description("延期申报")]
            YQSB = 25,
            /// <summary>
            /// The 外综服 pair is 26 and 27. The even-code, odd-short-name pattern holds for all 19
            /// pairs, from 0 and 1 through A0404001 = 36 and SH = 37.
            /// </summary>
            [Description("外综服")]
            A0310001 = 26,
            [Description("外综服")]
            WZF = 27,

            [Description("代办退税备案")]
            A0110001 = 28,
            [Description("代办退税备案")]
            WTDB = 29,

            [Description("进料加工核销")]
            A0306001 = 30,
            [Description("进料加工核销")]
            JLHX = 31,

            [Description("计划分配率备案")]
            A0307001 = 32,
            [Description("计划分配率备案")]
            JLBA = 33,

            [Description("计划分配率变更")]
            A0308001 = 34,
            [Description("计划分配率变更")]
            JLBG = 35,

            [Description("收汇申报")]
            A0404001 = 36,
            /// <summary>
            /// SH is 37 here but 6 in SbType.
            /// </summary>
            [Description("收汇申报")]
            SH = 37,
        }

        /// <summary>
        /// 易关锁申报种类（SBpEnum）在易企申报接口中对应的值
        /// </summary>
        public enum YcsbYwlxEnum
        {
            /// <summary>
            /// Values 0 to 12 are fixed, and from 出口 on they count up from 13 to DZZSSB_UP at 42.
            /// ZGRD is 12 here but 7 in SbType.
            /// </summary>
            ZSSB = 0,
            DZSB = 1,
            QTSB = 2,
            HZZSSB = 3,
            DZZSSB = 4,
            ZBZSSB = 5,
            ZSFK = 6,
            DZZSFK = 7,
            ZBZSFK = 8,
            RZFP = 9,
            /// <summary>
            /// DBTS_SB is 10 here but 53 in SbType.
            /// </summary>
            DBTS_SB = 10,
            WZFZSSB = 11,
            ZGRD = 12,
            出口,
            进出口,
            DLYB,
            消费税申报,
            文化事业建设费申报,
            小规模申报,
            文化小规模申报,
            申报表表头信息,
            增值税一般纳税人申报,
            /// <summary>
            /// _0, _1 and _10 are member names, not numbers: they take 22, 23 and 24. Likewise
            /// YcsbYwlx0, YcsbYwlx10 and YcsbYwlx1 are 25, 26 and 27. Enum.Parse of the text "0"
            /// yields ZSSB, whose value is 0, not _0.
            /// </summary>
            _0,
            _1,
            _10,
            YcsbYwlx0,
            YcsbYwlx10,
            YcsbYwlx1,
            附加税,
            增值税包采,
            车船税包采,
            附加税包采,
            AfterApprovalApply,
            YcsbOnline,
            YcsbSWRS,
            YcsbTaxpayer,
            YcsbWXNSR,
            YcsbSWRWZXNSR,
            YCSB001,
            特色优惠,
            抵免优惠,
            文体费特色,
            /// <summary>
            /// A separate member at 42, with no numeric link to DZZSSB = 4.
            /// </summary>
            DZZSSB_UP
        }
        #endregion

        /// <summary>
        /// 易企申报系统菜单使用范围权限
        /// </summary>
        public enum SlzlTableNameEnum
        {
            /// <summary>
            /// NUL takes 0 and is the enum's default value, so an unassigned field of this type
            /// reads NUL. The numbers in the trailing comments below match the implicit values; for
            /// example, 出口备案撤回 is the tenth member and so 9.
            /// </summary>
            NUL,
            委托出口证明, //1
            代理出口证明, //2
            来料加工证明, //3
            退运已补税证明,
            出口卷烟已免税证明申请,
            准予免税购进卷烟证明申请,
            出口货物转内销证明申请,
            代理进口货物证明申请,
            出口备案撤回, //9
            出口备案,
            出口备案变更,
            /// <summary>
            /// From here the table-like names take 12 through 29 (FLZLMX) purely by position.
            /// </summary>
            YCSB003_Concentrate_Data,
            YCSB007_baggage_Info,
            YCSB004_Post_Detail_Info,
            YCSB001_General_Toward_Info,
            YCSB002_Anti_Dumping_Info,
            YCSB009_maintain_Info,
            YCSB006_Ecommerce_Info,
            SBB,
            JMSBB,
            ZHSBB,
            TZWFSBB,
            ZJSBB,
            QLRSBB,
            EXP,
            COM,
            JK,
            SMJCBG,
            FLZLMX
        }

        public enum SysinfoKzlx
        {
            /// <summary>
            /// Only this member is fixed, at 0. 一般 is 1 and 申报子表 is 7, and Number0 is a name whose
            /// value is 4, not 0.
            /// </summary>
            YBRZXGMNSRRD = 0,
            一般,
            一进一出,
            DetailControlParam,
            Number0,
            不控制,
            储运管委会,
            申报子表
        }

        public enum SbType
        {
            /// <summary>
            /// Values run 0 to 41 without a gap, then jump to WTDB = 52. The numbers 42 to 51 name
            /// no member, so Enum.IsDefined returns false for them, although a cast still yields a
            /// value of the type.
            /// </summary>
            MX = 0,
            DZ = 1,
            HTBA = 2,
            BBHTBA = 3,
            HZ = 4,
            JL = 5,
            SH = 6,
            ZGRD = 7,
            ZSSB = 8,
            TXFS = 9,
            ZYHW = 10,
            YGSB = 11,
            RDXX = 12,
            RDBG = 13,
            RDZX = 14,
            JTCY = 15,
            TXFW = 16,
            FQLS = 17,
            FQTS = 18,
            FQMS = 19,
            XTHH = 20,
            JLBA = 21,
            JLBG = 22,
            JLHX = 23,
            XXCX = 24,
            WUXX = 25,
            DLZM = 26,
            WTCK = 27,
            TGBS = 28,
            ZBZM = 29,
            BBZM = 30,
            ZYJY = 31,
            JYZM = 32,
            JYHX = 33,
            LLJG = 34,
            LLHX = 35,
            DLJK = 36,
            BBGD = 37,
            SHYC = 38,
            YJCK = 39,
            QKBG = 40,

            YQSB = 41,

            WTDB = 52,

            DBTS_SB = 53,
            CK2NX = 54,
            FPWGX = 55,
            /// <summary>
            /// FPWGX = 55 is the last fixed value. From this member (56) the rest count on
            /// implicitly to 金关电子申报 at 157.
            /// </summary>
            电子税务局,
            SP,
            Sbsumm_macao,
            Sbsumm_macao_exp,
            /// <summary>
            /// MDT is 60 here, unlike MDT in YZQFKTypeEnum (1) and YcsbYwlxLCIDEnum (3).
            /// </summary>
            MDT,
            wmsb,
            企业权限代理登陆,
            大商登录,
            舟山传统报关模式,
            补充,
            简化申报,
            ZJDISCLOSE,
            SSZ,
            SB,
            qykjj,
            WM_LW,
            WM_CJS,
            BZ_LW,
            ZGRD_CBZG,
            ZGRD_CBZGJZ,
            ZGRD_CBZGJZQDGR,
            ZGRD_CBZGJZBG,
            ZGRD_CBDWBG,
            ZGRD_YCBZGZXQD,
            ZGRD_YCBZGZX,
            ZGRD_CBZGQD,
            ZGRD_YCBZGZXBG,
            YCSXS_CZ,
            /// <summary>
            /// ZZS_XGM is 84 while ZZS_XGM_NBSB is 95. Each _NBSB member is a separate value with
            /// no numeric link to its base name.
            /// </summary>
            ZZS_XGM,
            YHS_NSR,
            QYS_NSR,
            QYS,
            CJS_XZ_YBNSR,
            CJS_XZ_XGM,
            QYSDS,
            YHS,
            SYFDC,
            TDZZS,
            DLSY,
            ZZS_XGM_NBSB,
            YCSXS_CZ_NBSB,
            CJS_NSR_NBSB,
            CJS_XGM_NBSB,
            QYS_NBSB,
            QYS_NSR_NBSB,
            QYSDS_NBSB,
            YHS_NSR_NBSB,
            YHS_NBSB,
            TDZZS_NBSB,
            辐射检测报告,
            卫生,
            录单,
            辐射检测,
            报关,
            查验,
            查验处置,
            录入单,
            出境,
            其他类,
            辐射检测重量,
            陆运出境快速放行直通车,
            SH_WQRSB,
            XXCXSB,
            WUXXSB,
            FPHTSJSB,
            SH_WQRYSB,
            CustomsStatusReKp,
            DataPurchaseNotification,
            BulkCargoSBD,
            CgdEportQD,
            CgdEportCxd,
            UsdDeclare,
            电子签章,
            xml,
            WLSB,
            WLSP,
            XDSB,
            BGSB,
            QYBA,
            HXSB,
            MedicalElectroniRecord,
            Sb_ZhongXi,
            FORMAL,
            FormalReplenishEntry,
            FormalSuppleBill,
            Report,
            LogDoc,
            Normal,
            /// <summary>
            /// An ordinary member with value 144; it does not hold the number of members.
            /// </summary>
            count,
            HZJC,
            BAHZJC,
            ProHZJC,
            YSB_WMQD,
            YSB_JH,
            YSB_WMCK,
            DGJK,
            CD_QUD,
            XT_AI,
            SB64First,
            申报全流程,
            HGJK,
            金关电子申报
        }

        public enum KzlxType
        {
            /// <summary>
            /// Every member has an explicit value, 0 through 11 with no gap, so reordering these
            /// lines changes no number.
            /// </summary>
            FQMSQ = 0,
            FQLSL = 1,
            TGSHZL = 2,
            FQTSSXMS = 3,
            FQTSSXZS=4,
            FLGLCD =5,
            WZHQY =6,
            MSD =7,
            WL=8,
            SDQ=9,
            WZYFJG=10,
            NZYFJG=11,
    }

        public enum SerialTypeEnum
        {
            /// <summary>
            /// 物流
            /// </summary>
            WL = 0,

            /// <summary>
            /// 关联号
            /// </summary>
            GLH = 1,
            /// <summary>
            /// BGDJHPZ is fixed at 2, and the members after it count on from 3 to UseWeight at 11.
            /// WL is 0 here and in SCSerialNumber, but 8 in KzlxType.
            /// </summary>
            BGDJHPZ = 2,
            ByAssociationNumber,
            AssociationNumber,
            Auto_Continuous,
            Auto_NoBtlFlag,
            WMXX_Tb_WmjySjsbd,
            出口,
            进口,
            保税仓,
            UseWeight
        }

        public enum SCSerialNumber
        {
            /// <summary>
            /// WL through SCH are fixed at 0 to 3. The four splitting options that follow take 4 to
            /// 7 implicitly, with 不拆分 at 4.
            /// </summary>
            WL = 0,
            RQ = 1,
            FPH = 2,
            SCH = 3,
            不拆分,
            只按申报年月,
            只按数据序号,
            申报年月加数据序号
        }

        public enum InvoiceDownLoadSource
        {
            /// <summary>
            /// 增值税专用发票
            /// </summary>
            VatInvoice = 0,

            /// <summary>
            /// 消费发票
            /// </summary>
            ConsumptionTaxInvoice = 1,
            /// <summary>
            /// Counts on from ConsumptionTaxInvoice = 1, so it is 2; ZZS ends the list at 7.
            /// </summary>
            电子发票服务平台,
            国家税务总局密钥服务,
            FPKJ,
            WebService,
            Netinv,
            ZZS
        }
        /// <summary>
        /// 小图消息来源
        /// </summary>
        public enum SelnoLixAIMsgSourceType
        {
            /// <summary>
            /// As the only member it is 0, which is also the default value of the type.
            /// </summary>
            海关数据
        }

        /// <summary>
        /// 小图专属die业务处理枚举,需要和zf枚举保持一致
        /// </summary>
        public enum SelnoLixAIMsgCode
        {
            /// <summary>
            /// 征税核对警告
            /// </summary>
            TS001 = 0,
            /// <summary>
            /// 免抵退税核对警告
            /// </summary>
            TS002 = 1,
            /// <summary>
            /// 免退税核对警告
            /// </summary>
            TS003 = 2,
            /// <summary>
            /// 计算核对警告
            /// </summary>
            TS004 = 3,
            /// <summary>
            /// 最终核对警告
            /// </summary>
            TS005 = 4,
            /// <summary>
            /// 数据库已存在
            /// </summary>
            TS008= 5,

            /// <summary>
            ///完税证明电子信息查询
            /// </summary>
            JL004 = 6,


            /// <summary>
            /// 企业参数设置增加申报期截止日期校验
            /// </summary>
            XTTS1001 = 7,

            /// <summary>
            /// 未设置出口方式的单证，制单完成后自动审核前进行核对
            /// </summary>
            XTTS1002 = 8,

            /// <summary>
            /// 征税-制单完成自动审核前，校验退税率应与发票税率一致
            /// </summary>
            XTTS1003 = 9,
            /// <summary>
            /// 计算完成，校验单证的退税率应与发票税率一致
            /// </summary>
            XTTS1004 = 10,
            /// <summary>
            /// 未设置发票类型的单证，制单完成后自动审核前进行核对
            /// </summary>
            XTSV1004= 11,
            /// <summary>
            /// 提示重复发送申报
            /// </summary>
            XTSV3001= 12,
            /// <summary>
            /// 出口货物转内销证明退运核销日期在出口日期之前
            /// </summary>
            XTTS2001= 13,
            /// <summary>
            /// 代理出口货物证明退运核销日期在出口日期之前
            /// </summary>
            XTTS2002= 14,
            /// <summary>
            /// 原退税申报表中没有查询到原报关信息
            /// </summary>
            XTTS3001= 15,
            /// <summary>
            /// 代办备案日期非工作日
            /// </summary>
            XTTS9001= 16,

            /// <summary>
            /// APP2001 (17) and XTJL2001 (18) close the explicitly numbered run of 0 to 18. The
            /// digits in these names are not their values; for example, TS008 is 5. QueryDeclare
            /// and the codes after it count on from 19 to 账册变更推送 at 33, so their values hold only
            /// while new codes are added at the end.
            /// </summary>
            APP2001 = 17,

            XTJL2001= 18,
            QueryDeclare,
            SignDeclare,
            AddDeclareWithBgd,
            AddDeclare,
            XtaiBgdFirst,
            SendXtaiBgdData,
            kjgsqdcx,
            Msg15,
            Msg14,
            Msg13,
            BGD_XSBLX,
            系统处理失败_重新申报,
            系统处理中_重新申报,
            belvovo_政务平台响应异常,
            账册变更推送
        }
        /// <summary>
        /// 小图专属die业务处理类型枚举,和Sv中的保持一致
        /// </summary>
        public enum XtHelperType
        {
            /// <summary>
            /// 认证发票数据校验
            /// </summary>
            Certification = 0,
            /// <summary>
            /// 报关单信息比对
            /// </summary>
            Customs = 1,
            /// <summary>
            /// 单证扩展数据核查
            /// </summary>
            Details = 2,
            /// <summary>
            /// 价税校检
            /// </summary>
            Matching = 3,
            /// <summary>
            /// 小图发票制单
            /// </summary>
            Invoice = 4,
            /// <summary>
            /// 易关锁联网核查
            /// </summary>
            Online = 5,
            /// <summary>
            /// 加工贸易电子申报数据核对
            /// </summary>
            Processing = 6,
            /// <summary>
            /// Continues at 7 after Processing = 6, and Export ends at 15. Online is 5 here, 1 in
            /// DeclarationWays and 122 in DeclareSystemType.
            /// </summary>
            特色类型,
            wm,
            TableName,
            Table,
            ST,
            Entity,
            WMCertification,
            AllOperate,
            Export
        }

        public enum MxSjlyEnum
        {
            /// <summary>
            /// No member has an explicit value, so SDPD is 0 and the type's default. Default (3) is
            /// an ordinary member, not what an unassigned variable holds.
            /// </summary>
            SDPD,
            ZDPD_SD,
            ZDPD_ZD,
            Default,
            Manual,
            Automatic,
            MTS_ZD,
            MTS_SBJS,
            MTS
        }
        /// <summary>
        /// 申报系统的数据源
        /// </summary>
        public enum DeclareSystemType
        {
            /// <summary>
            /// 生产企业
            /// </summary>
            Manufacturing,

            /// <summary>
            /// 外贸企业
            /// </summary>
            ForeignTrade,
            /// <summary>
            /// From here the members count on from ForeignTrade = 1: jsp_Factory is 2 and
            /// H2000Export is 266. SysInformation.IsWM tests only ForeignTrade itself. Similar
            /// names such as 外贸企业 (74), WM (79) and Foreignttrade (110) are different values and do
            /// not make IsWM true.
            /// </summary>
            jsp_Factory,
            HZ,
            SHEN_BAO_PAGE,
            SHEN_BAO_CHECK_PAGE,
            金二,
            FTZ,
            JSION,
            EDI,
            SC,
            AMCOS,
            WsbDeclare,
            城市,
            区县,
            YB,
            WithInner,
            New,
            DeclareCenter,
            ZQSB,
            V3,
            以企业为单位,
            嘉兴国际贸易电子口岸版本,
            Standalone,
            HT,
            销售,
            Test_environment,
            Product_environment,
            NewRule,
            StandardRule,
            Belt,
            GDBA,
            NOT_COMPANY_VERSION,
            Sea,
            Land,
            场地维护票据核销监管,
            Ccc,
            JG,
            PlatformCore,
            WangLuo,
            DeclareSwjg,
            AppDeclare,
            单机版,
            GeneralTrade,
            SX,
            etax,
            Report_Version,
            MailDeclaration,
            Dec,
            单一窗口,
            MT,
            OnlineDeclare,
            SW,
            称重,
            保税,
            ELKPRT,
            H2010,
            XH,
            电子口岸,
            AICustoms,
            DDIT,
            用户,
            BBD_V,
            CustomsOffice,
            CIQ2000MODE,
            NWLD,
            SingleWindow,
            网运版,
            SuHangSystemVersion,
            在线申报,
            纳税大厅申报,
            /// <summary>
            /// Sc (71) and SC (10) differ only in case but are separate members, as are Cd (182)
            /// and CD (218), and StandAlone (142) and Standalone (23).
            /// </summary>
            Sc,
            Wms,
            生产企业,
            外贸企业,
            TZ,
            ZHGGHY,
            FROOM,
            Nspecial,
            WM,
            淘帐,
            江海关申报,
            DeclareSystemType_TAX,
            HN,
            BJ,
            CustomsDeclaration,
            MatchingDocumentDeclaration,
            NewSystem,
            报关,
            普通报关,
            委托企业版,
            RUNSystem,
            TB_CXSJSBSystem,
            Portal,
            保税系统,
            YSSB,
            Spec2012,
            JGSB,
            GDSB,
            ForPaper,
            起征点监控版,
            Company_Jituan_WMS,
            GSTVersion,
            SBMigration,
            Standard,
            test,
            CXXZQGC,
            WJHYSP,
            ContractType,
            Manufacture,
            Foreignttrade,
            SimpleSystem,
            BJTB,
            SHZY,
            Inside,
            Outside,
            JDCN,
            SCBSSystem,
            YJCB,
            GoodsBase,
            出口申报版,
            跨关切换版,
            Online,
            PC,
            IMPORTER,
            CK,
            YCSB,
            BD,
            WebPlat,
            LeasingVersion,
            ProxyVersion,
            中通,
            FPTJ,
            外贸商品版,
            单一窗口增值税,
            Ninety,
            /// <summary>
            /// An ordinary member at 136; default(DeclareSystemType) is Manufacturing, value 0.
            /// </summary>
            Default,
            Site,
            Production,
            KjPax,
            MergeSubstation,
            上海版,
            StandAlone,
            GUANGZHOUGUANQU,
            Basic_TALVILIO,
            BelongToJJSimpleDeclareVersion,
            BelongToAccountVersion,
            ZYBG,
            YZBG,
            电子审批,
            CEP,
            E7,
            QP,
            ZJ,
            Export,
            Domestic,
            Custom,
            FormalSB,
            GJXWZ,
            Simplified,
            CaiLiaoIsMaterials,
            ZuZhiPoto,
            ETCIP,
            ETCCH,
            SBT,
            ZZ,
            E2000,
            个税,
            OldSystem,
            UpdateDeclareFormat,
            OneSystem,
            JYJK,
            DataConverter,
            DataLogger,
            税,
            NewAS,
            ELE,
            Import,
            Zz,
            DF,
            CommbinedEx,
            CN,
            Cd,
            DZKW,
            居民企业年报,
            PostStatisticsAndAudit,
            NoDefine,
            ElectronicsSystemVersion,
            Qdlz,
            TfsFormsOn,
            ExportDeclare,
            shangbao,
            出口企业申报系统,
            ETRIMP_TS,
            ETRIMP,
            PublicVersion,
            DelegateDeclare,
            zhgcydzyz,
            QuarterDeclare,
            工地版04,
            SBold,
            ExternalTradeDeclare,
            Note,
            HighSpeedRail,
            Local,
            MatchingDeclaration,
            ProcessingImportedMaterials,
            SelfSBSystem,
            业务现场版,
            ForeignTradeNoProductSystem,
            SelfLoadingSystem,
            Product,
            Foreign,
            G_KS,
            YcSum,
            HZJKT,
            Plane,
            外网版,
            CD,
            BondedDeclare,
            DJ,
            GoodsAndArticle,
            独立版,
            EntPersion,
            Consignor,
            HBBaoBiao,
            社保五费分平台,
            国地税,
            BeiaSB,
            SB2003,
            提交申报,
            批量申报,
            XN_H2000,
            XN_H2010,
            商品金额申报,
            商品价值申报,
            自用物资申报,
            zycksbsystem,
            BITStudy,
            BITReality,
            STand2017,
            NoT24,
            Independent_sB,
            Old,
            I,
            CJ,
            ZS,
            容缺系统,
            DECLARE_CITY,
            CIQ_SystemType,
            DTG,
            SZ,
            PT,
            Ems,
            JD,
            ShippingSpace,
            AM,
            ZLPT,
            ShenZhen,
            V2020,
            NewWindow,
            OldWindow,
            HadAccount,
            BusinessSurtax,
            NJCK_调试版,
            金仓版,
            H2000Export
        }

        public enum EnterpriseExportType
        {
            /// <summary>
            /// The five fixed kinds take 0 to 4, and every name assigned from one of them below
            /// adds no new value.
            /// </summary>
            ProduceAutotrophy = 0,
            ProduceAgency = 1,
            ProduceAgencyDelegation = 2,
            ForeignTradeAutotrophy = 3,
            ForeignTradeAgency = 4,
            // The callers' other names for the kinds above: the check page each case opens tells which.
            GeneralEnterprise = ProduceAutotrophy,
            /// <summary>
            /// Because several names share each value, Enum.ToString and Enum.GetName on 0 may
            /// return any of the names equal to ProduceAutotrophy. A name read back from a value is
            /// therefore not guaranteed to be the one assigned.
            /// </summary>
            ExportSC = ProduceAutotrophy,
            专为出口 = ProduceAutotrophy,
            PRODUCE_AUTOTROPHY = ProduceAutotrophy,
            ExportorAgentSBLR = ProduceAutotrophy,
            PRODUCE_AGENCY = ProduceAgency,
            FavoredEnterprise = ForeignTradeAutotrophy,
            ExportWM = ForeignTradeAutotrophy,
            国贸 = ForeignTradeAutotrophy,
            YNBHFC = ForeignTradeAutotrophy,
            FOREIGNTRADE_AUTOTROPHY = ForeignTradeAutotrophy,
            Autotrophy = ForeignTradeAutotrophy,
            ForeignTradeEnterpriseOne = ForeignTradeAutotrophy,
            CommissionedExport = ForeignTradeAgency,
            ExportWMDL = ForeignTradeAgency,
            内销转加工 = ForeignTradeAgency,
            /// <summary>
            /// An alias equal to ForeignTradeAgency (4), whereas SC in DeclareSystemType is a
            /// distinct value, 10.
            /// </summary>
            SC = ForeignTradeAgency,
            FOREIGNTRADE_AGENCY = ForeignTradeAgency,
            ForeignTrade = ForeignTradeAgency,
            GMPandCPPorECP = ForeignTradeAgency,
            /// <summary>
            /// This implicit member counts from the one just above it, GMPandCPPorECP = 4, so it is
            /// 5, a value no alias takes. The list runs on to 海珠 at 39, with Default at 21 and
            /// UNKNOW at 23, while default(EnterpriseExportType) is ProduceAutotrophy, value 0.
            /// </summary>
            meldavo,
            日照,
            UsePDF文件导出,
            A_INFORMATION_TECHNOLOGY_CO_LTD_EXPORT,
            A_TECHNOLOGY_CO_LTD_EXPORT,
            M32li,
            DBTS,
            All,
            正常企业,
            difang,
            online,
            申报简单,
            ExportorPickedupGoods,
            ExportorAutoYield,
            PromotionSystem,
            GXYSystem,
            Default,
            gryk,
            UNKNOW,
            Title,
            Normal,
            进料加工,
            自营转口,
            ManHuaSB,
            HaixinSB,
            单证无账册,
            单证有账册,
            QUARATOR,
            PRINOLIX,
            ZENLETOR,
            Cross_bonded_sea,
            Cross_bonded_terrestrial,
            Ordinarily_sea,
            garladex,
            海珠
        }

        public enum ExchangeRateType
        {
            /// <summary>
            /// The three rate-date modes are fixed at 0 to 2, and XX onward count on from 3 to DEF
            /// at 17. DEF is therefore not the type's default; HgRateDay is.
            /// </summary>
            HgRateDay = 0,
            LjdateRateDay = 1,
            FocusDay = 2,
            XX,
            LL,
            ZX,
            原币报关时实时折算,
            MODE_EXCH,
            MODE_CAP,
            Sina,
            QuanQuan,
            Custom,
            BID,
            OA,
            MIDDLE,
            CBC,
            CBC2,
            DEF
        }

        public enum EmailType
        {
            /// <summary>
            /// The first three kinds are fixed at 0 to 2, and the remaining four take 3 to 6, with
            /// Normal at 6.
            /// </summary>
            PRO_KPTZS = 0,
            A_KPTZS = 1,
            WZF_DBTS = 2,
            进口随附单据通知,
            RZGLEmail,
            WZFEmail,
            Normal
        }

        /// <summary>
        /// 在线升级更新
        /// </summary>
        public enum OnlineUpdateType
        {
            /// <summary>
            /// 异常注册信息
            /// </summary>
            YCZZSXX = 0,

            /// <summary>
            /// 审核状态异常
            /// </summary>
            SHZTYY = 1,

            /// <summary>
            /// 审核状态异常流程信息
            /// </summary>
            SHZTYYLCXX = 2,
            /// <summary>
            /// Counts on from SHZTYYLCXX = 2, so this member is 3 and UPDATE_CIR_CODE is 9. 在线申报
            /// (6) and OnlineSB (7) are separate values.
            /// </summary>
            YcsblshInfoshztshyy,
            BySBPCH,
            UpdateAll,
            在线申报,
            OnlineSB,
            UPDATE_ZJ,
            UPDATE_CIR_CODE
        }
        /// <summary>
        /// 申报方式 或者数据的流向
        /// </summary>
        public enum DeclarationWays
        {
            /// <summary>
            /// No explicit values: Local is 0 and the default, and Web is 42. Like-named members
            /// are distinct, such as 在线申报 (5) and 线上申报 (16), or Online (1) and Offline (23).
            /// </summary>
            Local,
            Online,
            Way_2,
            掌上通,
            Turkey,
            在线申报,
            InputMatchingDocuments,
            FromPort,
            国际贸易,
            WebBrowser,
            DirectXmh,
            DirectCopNo,
            Auto,
            BeiAn,
            系统在线版,
            EntOrSingle,
            线上申报,
            BadzmlWay,
            Wsdl,
            国检,
            单证申报,
            Single,
            电子报关,
            Offline,
            EncryCert,
            WebApi,
            YWShipping,
            SingleWindow,
            Singlecode,
            Agent,
            Enterprise,
            广州南沙保税申报,
            TwoWay,
            Manual,
            FiddlerReport,
            Self_Print,
            Cloud,
            Client,
            SinglePackage,
            IAA,
            国际贸易单一窗口,
            商检,
            Web
        }
        public enum XtVersionType
        { 
             /// <summary>
             /// 外综服 is 0 and the default. NULL is an ordinary member at 4 and has nothing to do
             /// with a null reference.
             /// </summary>
             外综服,
             A,
             PLUS,
             PRO,
             NULL,
            备案专用版,
            标准版
        }
        public enum UserRights
        {
            /// <summary>
            /// No explicit values, so the numbers follow line order: xttsVersion is 0, Admin 7 and
            /// 分局科技部系统 47. The many administrator spellings, such as Admin, Administrators,
            /// SuperAdmin, Administrator and SuperAdministrator, are all separate values, so
            /// comparing with one never matches the others.
            /// </summary>
            xttsVersion,
            xttsPlusVersion,
            xttsProVersion,
            xttsAVersion,
            xttsWZFVersion,
            xttsAENHVersion,
            xttsWZFENHVersion,
            Admin,
            外部管理人员,
            开发小组,
            普通管理人员,
            检验检疫机构登录,
            公司版,
            Agency,
            SuperAdministrators,
            Administrators,
            SuperAdmin,
            Administrator,
            SuperAdministrator,
            十分类加核销用户,
            三分类加核销用户,
            核销用户,
            查询全部,
            Company,
            zhdyw,
            Quality,
            Declare,
            Chief,
            Stower,
            S_User,
            Client,
            User,
            HYZX,
            YT,
            CJ,
            Guest,
            DepartmentLeader,
            insp_agency,
            Dispatcher,
            海关端,
            物流企业,
            企业联络员,
            局级系统,
            分局级,
            业务系统,
            科技部系统,
            分局业务系统,
            分局科技部系统
        }


        /// <summary>
        /// 退税规则卷数常规参数
        /// </summary>
        public enum XTAccessRulesNumber
        {
            /// <summary>
            /// 增税
            /// </summary>
            ZS = 0,
            /// <summary>
            /// 增税
            /// </summary>
            SY = 1,

            /// <summary>
            /// LS is fixed at 2 and the rest count on: Zero 3, 不限 4, No 6, None 7, zero 8 and
            /// OnlyView 11. Zero and zero differ only in case and hold different values, and
            /// neither equals the numeric 0, which belongs to ZS.
            /// </summary>
            LS = 2,
            Zero,
            不限,
            SuperRoleNumber,
            No,
            None,
            zero,
            不限制,
            Formal,
            OnlyView
        }

        /// <summary>
        /// 悦享退税开始菜单配置替换
        /// </summary>
        public enum TitleNameEnum
        {
            /// <summary>
            /// 悦享退税
            /// </summary>
            悦享退税 = 0,
            /// <summary>
            /// 小图退税
            /// </summary>
            小图退税 = 1,
            /// <summary>
            /// These three count on from 小图退税 = 1 and take 2, 3 and 4.
            /// </summary>
            UserID,
            国税,
            YXTSMain
        }
        /// <summary>
        /// 返回状态码
        /// </summary>
        public enum InterfaceResultCodeEnum
        {
            /// <summary>
            /// 无数据
            /// </summary>
            接口调用成功无符合条件数据 = 201,
            /// <summary>
            /// The explicit codes are declared out of numeric order, 201 before 200, but each keeps
            /// its stated number. Casting the integer 200 gives 操作成功, and 201 gives 接口调用成功无符合条件数据.
            /// </summary>
            操作成功 = 200,
            接口操作异常 = 300,
            接口异常 = 400,
            /// <summary>
            /// 失败 is 0, so it is also the default value: an unassigned variable of this enum reads
            /// as failure. The implicit members after it count from this 0, not from 400. Success
            /// is 1, SUCCESS is 10 and Failed is 17, all clear of 200, 201, 300 and 400.
            /// </summary>
            失败 = 0,
            Success,
            FailCode,
            DownloadFail,
            Error,
            Normal,
            调用云接口失败,
            退单反馈XML文件解析失败,
            Failure,
            Fail,
            SUCCESS,
            FAILURE,
            SEND_ERROR,
            KQ_FK,
            ERROR,
            DLData_ALLExist,
            FPData_NotExist,
            Failed
        }

        /// <summary>
        /// 申报字段菜单对应关系枚举
        /// </summary>
        public enum MenuKeyType
        {
            /// <summary>
            /// 退税预低查询菜单
            /// </summary>
            TS_SB_TSYDCX = 0,
            /// <summary>
            /// 审核结果返回菜单
            /// </summary>
            TS_FK_SHJGFK = 1,
            /// <summary>
            /// 出口核销数据
            /// </summary>
            TS_WB_CKBGD = 2,
            /// <summary>
            /// 税金申报菜单
            /// </summary>
            TS_SB_SJSB = 3
        }
        #region 退税客户端申报/反馈联网接口

        /// <summary>
        /// 易关锁申报种类（SBpEnum）在退税客户端申报/反馈联网接口中对应的值
        /// </summary>
        public enum FeedBackYdlx
        {
            /// <summary>
            /// All twelve codes have explicit consecutive values, 0 to 11, so each value equals the
            /// member's position and does not follow from its code text.
            /// </summary>
            S34A = 0,
            S34B = 1,
            S33P = 2,
            S33R = 3,
            S43A = 4,
            S43B = 5,
            S626 = 6,
            S627 = 7,
            S326 = 8,
            S327 = 9,
            D025 = 10,
            D026 = 11
        }

        public enum FeedBackSourceType
        {
            /// <summary>
            /// ZSINDEX1 through ZSINDEX8 are 2 through 9, so each index digit is its value minus
            /// one. FileFK and PPLXTYXG count on to 11 and 12.
            /// </summary>
            YS = 0,
            YS2 = 1,
            ZSINDEX1 = 2,
            ZSINDEX2 = 3,
            ZSINDEX3 = 4,
            ZSINDEX4 = 5,
            ZSINDEX5 = 6,
            ZSINDEX6 = 7,
            ZSINDEX7 = 8,
            ZSINDEX8 = 9,
            ZSINDEXJMFK = 10,
            FileFK,
            PPLXTYXG
        }

        public enum FeedBackLXType
        {
            /// <summary>
            /// RDXX, RDBG and JLHX also appear in SbType, with values 12, 13 and 23, so mapping
            /// between the two enums has to go by name.
            /// </summary>
            RDXX = 0,
            RDBG = 1,
            YSFK = 2,
            JLHX = 3,
            DZYD = 4
        }

        public enum FeedBackErrorMsgType
        {
            /// <summary>
            /// ZC is 0 and so the default. BZC is 8, and ERROR_NONE and ERROR_XML_DATA count on to
            /// 9 and 10, so ERROR_NONE is not what an unassigned value reads as.
            /// </summary>
            ZC = 0,
            MYFKXX = 1, //没有反馈信息
            CKTSEMPTY = 2, //出口退税单号为空(发票留底文件)
            FKSJWXTC = 3, //该反馈数据无匹配填报数据（退运核销无匹配填报数据）
            FKLXBZQ = 4, //反馈类型不匹配
            FKLXGSCU = 5,
            FKDRSB = 6,
            WFKXX = 7, //无反馈信息
            BZC = 8,
            ERROR_NONE,
            ERROR_XML_DATA
        }
        #endregion
        #region 出口备案接口相关枚举

        /// <summary>
        /// 修改操作标志
        /// </summary>
        public enum GhsOperateFlag
        {
            /// <summary>
            /// DEL (0) and Delete (3) are separate members. FromZr and Delete count on from ZR2ZS =
            /// 1.
            /// </summary>
            DEL = 0,
            ZR2ZS = 1,
            FromZr,
            Delete
        }

        /// <summary>
        /// 供货商类型
        /// </summary>
        public enum GhsType
        {
            /// <summary>
            /// No explicit values: ZS is 0, ZR 1, GHS 9, 非GHS 10 and Normal 11.
            /// </summary>
            ZS,
            ZR,
            GetRiskInfo,
            GetHtml,
            Gn,
            责任,
            落实,
            WEST,
            EAST,
            GHS,
            非GHS,
            Normal
        }

        /// <summary>
        /// 平台表单的表单编号前缀
        /// </summary>
        public enum PrintZGRDFlag
        {
            /// <summary>
            /// 表单编号缩写：A；对应SBpEnum 中枚举
            /// </summary>
            RDXX,
            /// <summary>
            /// 表单编号缩写：B；对应SBpEnum 中枚举
            /// </summary>
            RDBG,
            /// <summary>
            /// 表单编号缩写：C；对应SBpEnum 中枚举
            /// </summary>
            FQLS,
            /// <summary>
            /// 表单编号缩写：D；对应SBpEnum 中枚举
            /// </summary>
            TXFW,
            /// <summary>
            /// 表单编号缩写：E；对应SBpEnum 中枚举
            /// </summary>
            FQTS,
            /// <summary>
            /// 表单编号缩写：F；对应SBpEnum 中枚举
            /// </summary>
            RDZX,
            /// <summary>
            /// 表单编号缩写：G；对应SBpEnum 中枚举
            /// </summary>
            JTGS,
            /// <summary>
            /// 表单编号缩写：H；对应SBpEnum 中枚举
            /// </summary>
            JQSK,
            /// <summary>
            /// 表单编号缩写：I；对应SBpEnum 中枚举
            /// </summary>
            FQMSQ,
            /// <summary>
            /// 表单编号缩写：J；对应SBpEnum 中枚举,外贸委托代办退税
            /// </summary>
            WTDB,
            /// <summary>
            /// From here the members carry no form-code letter. They continue after WTDB, which is
            /// 9 with letter J, and take 10 through 18, so the letters above run from A for 0 to J
            /// for 9.
            /// </summary>
            ZGSJ_CB,
            CB_JZ,
            CBZGJZ_QD,
            CBZGJZ_BG,
            CBDW_BG,
            YCB_ZX_QD,
            YCB_ZX,
            CBZG_QD,
            YCB_ZX_BG
        }
        #endregion
        #region 功能演示类型(SimVideoEnum)

        /// <summary>
        /// 反诈版图纸路径
        /// </summary>
        public enum FeldVerwirrungVersion
        {
            /// <summary>
            /// 正牛正常
            /// </summary>
            ZNZO,
            /// <summary>
            /// 欧爪正常
            /// </summary>
            OZZO,
            /// <summary>
            /// 正探正常
            /// </summary>
            ZTZO,
            /// <summary>
            /// Counts on from ZTZO = 2, so it is 3, and the rest run to 苏州 at 22. Version1,
            /// version1 and V1 are three different values (4, 6 and 9), as are None (13) and 无 (3),
            /// and _0008 is 20, not 8.
            /// </summary>
            无,
            Version1,
            Version2,
            version1,
            version2,
            变换0,
            V1,
            V2,
            Simple,
            Hard,
            None,
            V0,
            WM,
            TWM,
            b2库,
            zhengchang,
            ZheJiang_Three,
            _0008,
            _0101,
            苏州
        }
        #endregion

        public enum AECommonInfo
        {
            /// <summary>
            /// 平台接口成功时结果字典的键(PlatformProcessing.SDUserLogin / SDEditUserInfo)
            /// </summary>
            [Description("user")]
            ExecuteScalarSuccess
        }

        public enum DownLoadBackupFile
        {
            /// <summary>
            /// As the only member it is 0 and the type's default, and the same holds for each
            /// one-member enum below, such as Area, MessageType and OperatingStatus.
            /// </summary>
            BackUpList
        }

        public enum TheAreaCode
        {
            /// <summary>
            /// HAIKOU is 0 and the default; LINGAO is 1.
            /// </summary>
            HAIKOU,
            LINGAO
        }

        public enum YcssExcelType
        {
            Excel
        }

        public enum Area
        {
            XSUpLoadZQ
        }

        public enum YZQFeedBackFlag
        {
            /// <summary>
            /// Success is 0 and so the type's default, the reverse of InterfaceResultCodeEnum,
            /// where 0 is 失败. An unassigned YZQFeedBackFlag therefore reads as Success.
            /// </summary>
            Success,
            Failed
        }

        public enum UploadEnum
        {
            changluSp,
            MDTQuery
        }

        public enum MessageType
        {
            Error
        }

        public enum CertificationType
        {
            /// <summary>
            /// The long names and the short codes are separate values: WTCK is 8, JYHX 9, ZYJY 10
            /// and TGBS 14. None of these matches the same name in YcsbDzType, where they are 3, 6,
            /// 7 and 2.
            /// </summary>
            ProcessingOfMaterialsExemptionCertificate,
            DelegateExportCertificate,
            EntrustExportCertificate,
            ExportGoodsToDomesticSalesCertificate,
            ReturnShipmentBackTaxesCertificate,
            ProcessingOfMaterialsExemptionCertificateToWriteOff,
            DeclarationOfTaxExemptionForExportCigarettes,
            DutyFreePurchaseCigarettes,
            WTCK,
            JYHX,
            ZYJY,
            LLLJFWMYMSQ,
            WMQYJL,
            KJDL,
            TGBS
        }

        public enum AddOrModify
        {
            /// <summary>
            /// Add is 0 and the default, so an unassigned field of this type reads Add; Modify is 1
            /// and Browse is 2.
            /// </summary>
            Add,
            Modify,
            Browse
        }

        public enum OperatingStatus
        {
            Save
        }

        public enum RPSaveStatus
        {
            未保存
        }

        public enum XTHPStatus
        {
            未盘点
        }

        public enum GhsResultCommonEnum
        {
            Error,
            Data
        }

        public enum SystemNodeName
        {
            LoginStatus
        }

        public enum TaskType
        {
            /// <summary>
            /// Task_Receive is 0 and the default; Task_Send is 1.
            /// </summary>
            Task_Receive,
            Task_Send
        }

        public enum CaSignBillLevel
        {
            单证企业账页一致标记
        }

        public enum XtImpOrExp
        {
            /// <summary>
            /// Here 进口 is 0 and 出口 is 1. In SerialTypeEnum the same names are declared in the
            /// opposite order, with 出口 at 8 and 进口 at 9.
            /// </summary>
            进口,
            出口
        }

        public enum JkbwType
        {
            wmsb
        }

        public enum InterfaceSendType
        {
            Risk_Platform
        }

        public enum DateFormat
        {
            YearAndMonthFormat
        }

        public enum CreateEle
        {
            /// <summary>
            /// BeginDate is 0 and EndDate is 1.
            /// </summary>
            BeginDate,
            EndDate
        }
    }
}
