/*
 * Backs a dialog for editing a list of supplier company names. The constructor fills KhhCollection
 * from option.xml in the application base directory through OptionXmlCommon. If that file is
 * absent, it writes two default names to the file and lists those instead. The add and delete
 * commands change only the in-memory collection. The OK command writes every entry's khh_mc back
 * through CreateXmlFile, copies the same list to GlobalSystemParam.ZDPDCompanyList and closes the
 * window, while cancel closes it without writing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ElraDor.Helper;
using Entities.WM.RiskControlEntities;
using System.Collections.ObjectModel;
using ETRIMP_Common;
using ElraDor;
using System.Data.SqlClient;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ElraDor.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class SpecialCompanyViewModel : ObservableObject
    {
        #region 变量
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造
        /// </summary>
        public SpecialCompanyViewModel()
        {
            // Assigned through the field before any Add call, because KhhCollection returns this
            // field and would be null otherwise.
            _khhCollection = new ObservableCollection<khh>();
            //加载下拉框
            OptionXmlCommon op = new OptionXmlCommon();
            List<string> temp;
            // When the file is missing, the defaults are written to disk and also added to
            // KhhCollection, so the first showing of the dialog lists them.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "option.xml"))
            {
                //读取XML
                var khh = op.GetSuppliearCompany();
                // Each name returned from the file becomes one khh row, kept in file order.
                foreach (var k in khh)
                {
                    KhhCollection.Add(new khh() { khh_mc = k });
                }
            }
            else
            {
                temp = new List<string>();
                temp.Add("江阴兴澄合金材料有限公司");
                temp.Add("上海宝钢集团公司");
                op.CreateXmlFile(temp);
                foreach (var k in temp)
                {
                    KhhCollection.Add(new khh() { khh_mc = k });
                }
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Bound list of supplier rows; adding or removing rows raises CollectionChanged on the
        /// collection itself.
        /// </summary>
        private ObservableCollection<khh> _khhCollection;
        /// <summary>
        /// 供应商下拉框
        /// </summary>
        public ObservableCollection<khh> KhhCollection
        {
            get
            {
                return _khhCollection;
            }
            set
            {
                _khhCollection = value;
                // Only replacing the whole collection raises this notification, so bindings switch
                // to the new instance.
                RaisePropertyChanged("KhhCollection");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// 增加供应商
        /// </summary>
        public ICommand AddBankInfoCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand.
                return new RelayCommand(() =>
                {
                    try
                    {
                        khh khh = new khh();
                        // The new row has no khh_mc assigned here, and it is saved only when OK
                        // runs.
                        KhhCollection.Add(khh);
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "增加供应商时出现异常!");
                    }
                });
            }
        }

        /// <summary>
        /// 确定按钮命令
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new RelayCommand<Window>((e) =>
                {
                    try
                    {
                        //copy all khh to List
                        var allKhhs = new List<string>();
                        // Every row is copied, including rows added but never filled in, so the
                        // saved list has one entry per row.
                        foreach (var khh in KhhCollection)
                        {
                            allKhhs.Add(khh.khh_mc);
                        }
                        //writeback to xml file
                        OptionXmlCommon op = new OptionXmlCommon();
                        // If writing the file throws, the steps after it are skipped: the global
                        // list keeps its old value, the window stays open and the exception is
                        // logged.
                        op.CreateXmlFile(allKhhs);

                        //set zdpd compay list
                        GlobalSystemParam.ZDPDCompanyList = allKhhs;

                        // Setting DialogResult closes a window shown with ShowDialog.
                        e.DialogResult = false;
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "增加供应商时出现异常!");
                    }
                });
            }
        }


        /// <summary>
        /// 删除供应商
        /// </summary>
        public ICommand DeleteBankInfoCommand
        {
            get
            {
                return new RelayCommand<khh>((e) =>
                {
                    try
                    {
                        // Remove returns false without throwing when the row is not in the
                        // collection.
                        KhhCollection.Remove(e);
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "增加供应商时出现异常!");
                    }
                });
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Cancel has no try/catch, so an exception here propagates. Rows already added or
                // deleted stay changed in memory, but the file and the global list are left as
                // they were.
                return new RelayCommand<Window>((e) => { e.DialogResult = false; });
            }
        }
        #endregion

        #region 事件
        #endregion

        #region 方法
        #endregion
    }
}
