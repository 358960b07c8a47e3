using ElraDor.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// ViewModel-通过Excel导入
    /// </summary>
    public partial class RCDataImportViewModel : ObservableObject
    {
        /// <summary>
        /// Hidden-string lookup by number, through the provider that returns string.Empty.
        /// </summary>
        private static string DecodeString(int id)
        {
            return StringResources.HiddenStrings.Get(id);
        }

        /// <summary>
        /// 实体名称
        /// </summary>
        public string EntiyName
        {
            // EntiyName raises no change notification either; its effect lies in the fields it
            // sets, not in binding updates.
            get
            {
                return H4UoWNojBP;
            }
            set
            {
                H4UoWNojBP = value;
                // The setter stores the new name before anything else, so the getter returns it
                // even when the chain below leaves the target fields untouched.
                string entityName = H4UoWNojBP;
                // A null name returns early, keeping the table, source, columns and extra field
                // from the previous choice; nothing is reset.
                if (entityName == null)
                {
                    return;
                }

                // Each branch sets ay7KSD6uu0, WsQKqJu7eI and FIPKA8X6HK together for one record
                // type; a name matching no branch leaves all three as they were.
                if (entityName == DecodeString(43048))
                {
                    ay7KSD6uu0 = DecodeString(63432);
                    WsQKqJu7eI = DecodeString(79598);
                    FIPKA8X6HK = new string[] { DecodeString(64898) };
                    // g4bKMTrYXl is set only in this branch and one other; every other choice
                    // leaves its earlier value, so switching types can carry it over.
                    g4bKMTrYXl = DecodeString(79624);
                }
                else if (entityName == DecodeString(79368))
                {
                    ay7KSD6uu0 = DecodeString(79650);
                    WsQKqJu7eI = DecodeString(79674);
                    FIPKA8X6HK = new string[] { DecodeString(44470), DecodeString(19764) };
                }
                else if (entityName == DecodeString(79380))
                {
                    ay7KSD6uu0 = DecodeString(79694);
                    WsQKqJu7eI = DecodeString(79714);
                    FIPKA8X6HK = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79390))
                {
                    ay7KSD6uu0 = DecodeString(79740);
                    WsQKqJu7eI = DecodeString(79760);
                    FIPKA8X6HK = new string[] { DecodeString(79776) };
                }
                else if (entityName == DecodeString(79400))
                {
                    ay7KSD6uu0 = DecodeString(79786);
                    WsQKqJu7eI = DecodeString(79812);
                    FIPKA8X6HK = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79416))
                {
                    ay7KSD6uu0 = DecodeString(79834);
                    WsQKqJu7eI = DecodeString(79856);
                    FIPKA8X6HK = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79428))
                {
                    ay7KSD6uu0 = DecodeString(79874);
                    WsQKqJu7eI = DecodeString(79896);
                    FIPKA8X6HK = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79440))
                {
                    ay7KSD6uu0 = DecodeString(79914);
                    WsQKqJu7eI = DecodeString(79936);
                    FIPKA8X6HK = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(79452))
                {
                    ay7KSD6uu0 = DecodeString(79954);
                    WsQKqJu7eI = DecodeString(79976);
                    FIPKA8X6HK = new string[] { DecodeString(79730) };
                }
                else if (entityName == DecodeString(43126))
                {
                    ay7KSD6uu0 = DecodeString(51800);
                    WsQKqJu7eI = DecodeString(51820);
                    // For this type the expected column depends on MenuName, so MenuName must be
                    // set before EntiyName; changing the menu later does not recompute the
                    // columns.
                    if (this.MenuName == DecodeString(42854) || this.MenuName == DecodeString(42900))
                    {
                        FIPKA8X6HK = new string[] { DecodeString(79994) };
                    }
                    else
                    {
                        FIPKA8X6HK = new string[] { DecodeString(30912) };
                    }
                }
                else if (entityName == DecodeString(79464))
                {
                    ay7KSD6uu0 = DecodeString(80008);
                    WsQKqJu7eI = DecodeString(80030);
                    FIPKA8X6HK = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(79476))
                {
                    ay7KSD6uu0 = DecodeString(80048);
                    // Several record types share this data source and differ only in target table,
                    // so the source value alone does not identify the type.
                    WsQKqJu7eI = DecodeString(51820);
                    FIPKA8X6HK = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(79494))
                {
                    ay7KSD6uu0 = DecodeString(80076);
                    WsQKqJu7eI = DecodeString(80106);
                    FIPKA8X6HK = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(42958))
                {
                    ay7KSD6uu0 = DecodeString(80124);
                    WsQKqJu7eI = DecodeString(80106);
                    FIPKA8X6HK = new string[] { DecodeString(80146) };
                }
                else if (entityName == DecodeString(42970))
                {
                    ay7KSD6uu0 = DecodeString(80160);
                    WsQKqJu7eI = DecodeString(64770);
                    FIPKA8X6HK = new string[] { DecodeString(80146) };
                }
                else if (entityName == DecodeString(50086))
                {
                    ay7KSD6uu0 = DecodeString(50064);
                    WsQKqJu7eI = DecodeString(50098);
                    FIPKA8X6HK = new string[] { DecodeString(41422) };
                }
                else if (entityName == DecodeString(43018))
                {
                    ay7KSD6uu0 = DecodeString(68148);
                    WsQKqJu7eI = DecodeString(68170);
                    FIPKA8X6HK = new string[] { DecodeString(42982) };
                }
                else if (entityName == DecodeString(43088))
                {
                    ay7KSD6uu0 = DecodeString(80182);
                    WsQKqJu7eI = DecodeString(80212);
                    FIPKA8X6HK = new string[] { DecodeString(80238) };
                }
                else if (entityName == DecodeString(43030))
                {
                    ay7KSD6uu0 = DecodeString(80264);
                    WsQKqJu7eI = DecodeString(51820);
                    // MenuName is dereferenced here, so a null MenuName throws when this type is
                    // chosen; the other menu check uses equality and tolerates null.
                    if (this.MenuName.Contains(DecodeString(42940)))
                    {
                        FIPKA8X6HK = new string[] { DecodeString(79994) };
                    }
                    else
                    {
                        FIPKA8X6HK = new string[] { DecodeString(30912) };
                    }
                }
                else if (entityName == DecodeString(43136))
                {
                    // Under the declaration system type 税 the setter returns here, so this choice
                    // keeps the table, source and columns of the previous selection even though
                    // the name has already changed.
                    if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.税)
                    {
                        return;// 税环境下不可执行该操作
                    }
                    ay7KSD6uu0 = DecodeString(67478);
                    WsQKqJu7eI = DecodeString(67678);
                    FIPKA8X6HK = new string[] { DecodeString(65346) };
                }
                else if (entityName == DecodeString(79514))
                {
                    // The order of assignments here differs from the other branches but has no
                    // effect, since each is an independent field write.
                    FIPKA8X6HK = new string[] { DecodeString(42982) };
                    ay7KSD6uu0 = DecodeString(68506);
                    WsQKqJu7eI = DecodeString(68170);
                }
                else if (entityName == DecodeString(79534))
                {
                    ay7KSD6uu0 = DecodeString(80292);
                    WsQKqJu7eI = DecodeString(51820);
                    FIPKA8X6HK = new string[] { DecodeString(30912) };
                }
                else if (entityName == DecodeString(79560))
                {
                    ay7KSD6uu0 = DecodeString(80328);
                    WsQKqJu7eI = DecodeString(80212);
                    // An empty array, not null, is assigned here, so code reading FIPKA8X6HK sees
                    // zero expected columns for this type.
                    FIPKA8X6HK = new string[0];
                    g4bKMTrYXl = DecodeString(80238);
                }
                else if (entityName == DecodeString(79586))
                {
                    ay7KSD6uu0 = DecodeString(80364);
                    WsQKqJu7eI = DecodeString(80386);
                    FIPKA8X6HK = new string[] { DecodeString(80404) };
                }
                else if (entityName == DecodeString(65086))
                {
                    // These two branches set only the table and source; FIPKA8X6HK keeps whatever
                    // the previous selection left.
                    ay7KSD6uu0 = DecodeString(65056);
                    WsQKqJu7eI = DecodeString(41614);
                }
                else if (entityName == DecodeString(41594))
                {
                    ay7KSD6uu0 = DecodeString(41564);
                    WsQKqJu7eI = DecodeString(41614);
                }
            }
        }


        /// <summary>
        /// 窗体句柄
        /// </summary>
        public Window ThisWindow
        {
            get
            {
                return wWsK3gFXxD;
            }
            set
            {
                // ThisWindow raises no change notification, so bindings to it will not update when
                // it is reassigned.
                wWsK3gFXxD = value;
            }
        }

        /// <summary>
        /// 是否转换
        /// </summary>
        public bool IsConver
        {
            get
            {
                return KTNoCif08h;
            }
            set
            {
                KTNoCif08h = value;
                // Each setter below raises PropertyChanged with a decoded name, which must match
                // the property's own name for bindings to refresh.
                RaisePropertyChanged(DecodeString(80422));
            }
        }

        /// <summary>
        /// 进度条可视性
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return VGWow3WIde;
            }
            set
            {
                VGWow3WIde = value;
                RaisePropertyChanged(DecodeString(3434));
            }
        }

        /// <summary>
        /// 绑定列表可视性
        /// </summary>
        public Visibility LbViewVisibility
        {
            get
            {
                return OHUoJiw3Nn;
            }
            set
            {
                OHUoJiw3Nn = value;
                RaisePropertyChanged(DecodeString(80442));
            }
        }

        /// <summary>
        /// 异常文本
        /// </summary>
        public string ErrowText
        {
            get
            {
                return H1mK8m85Ph;
            }
            set
            {
                H1mK8m85Ph = value;
                RaisePropertyChanged(DecodeString(72824));
            }
        }

        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath
        {
            get
            {
                return IknKalPIui;
            }
            set
            {
                // The path is stored as given; no check for null, empty or a missing file is made
                // here.
                IknKalPIui = value;
                RaisePropertyChanged(DecodeString(1412));
            }
        }

        /// <summary>
        /// 异常可视性
        /// </summary>
        public Visibility ImportErrowVisibility
        {
            get
            {
                return caTKUIXw9a;
            }
            set
            {
                caTKUIXw9a = value;
                RaisePropertyChanged(DecodeString(80478));
            }
        }

        /// <summary>
        /// 导入结果窗口 是否打开
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get
            {
                return HrQKpTyPnI;
            }
            set
            {
                // Setting this to true opens the import result panel; the error panel has its own
                // flag, and both may be open at once since neither setter clears the other.
                HrQKpTyPnI = value;
                RaisePropertyChanged(DecodeString(80524));
            }
        }

        /// <summary>
        /// 导入异常窗口 是否打开
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get
            {
                return mY4KcVC7CT;
            }
            set
            {
                mY4KcVC7CT = value;
                RaisePropertyChanged(DecodeString(80570));
            }
        }

        /// <summary>
        /// 是否删除原有导出数据
        /// </summary>
        public bool IsDataImportDelete
        {
            get
            {
                return Pl5KZg0sbx;
            }
            set
            {
                // Only the choice is recorded here; any deletion of existing data happens where
                // the import runs.
                Pl5KZg0sbx = value;
                RaisePropertyChanged(DecodeString(80614));
            }
        }

        /// <summary>
        /// 导入数据行记录
        /// </summary>
        public string ImportDataRowsMsg
        {
            get
            {
                return o54KNbvINY;
            }
            set
            {
                // The message text is stored as given; any row counts in it are formatted by the
                // caller.
                o54KNbvINY = value;
                RaisePropertyChanged(DecodeString(80654));
            }
        }
    }

}
