/*
 * Prints the audit-feedback receipt report, loads the audit-feedback list into shfkList, and
 * updates the shown collection after an entity is edited. The two read methods pick a
 * foreign-trade or other data source from GlobalSystemParam.CurrentSBVersionType, run ChangeMean
 * on the new list and select its first row. DZYD_Print builds its report from shfkList, which
 * those read methods fill. RefreshCollection sets status names, then either appends a copy of a
 * new entity or replaces rows by primary key, keeping SelectedDC and SelectItem in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using CertificationEntities;
using CertificationEntities.SC;
using CertificationEntities.WM;
using ETRIMP_Common;
using SyneTiaBizLogic;
using Entities;
using DetailEntities.SC;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using Microsoft.Reporting.WinForms;
using ThoughtWorks.QRCode.Codec;

namespace SyneTia.ViewModel
{
    /// <summary>
    /// 单证领取 ViewModel
    /// </summary>
    public partial class CertificationCollectingViewModel : ObservableObject
    {
        #region 单证领取打印
        /// <summary>
        /// 单证领取打印.
        /// </summary>
        /// <returns></returns>
        private string DZYD_Print( )
        {
            // rValue is the message returned to the caller: empty when there are no rows, "打印完成"
            // after the dialog closes, or a failure text when an exception was logged.
            string rValue = string.Empty;

            try
            {
                //报表dll全名
                string strReportDllFullName = "SyneTia.Report.Owrite_certifiacte_receive_report.rdlc";

                CertificationCollectingBizLogic objCBZ = new CertificationCollectingBizLogic( );

                List<ReportParameter> paramList = new List<ReportParameter>( );
                //系统信息
                paramList.Add( new ReportParameter( "SysInfo" , Convert.ToString( SysInformation.SysInfo ) ) );
                // The same system info is also passed through QRHelper into a second report
                // parameter.
                paramList.Add( new ReportParameter( "SysInfo_QR" , QRHelper.GetQRCodeInfo( SysInformation.SysInfo ) ) );
                // When GetSysTitle gives null or an empty string, the report title falls back to
                // the default title.
                if( string.IsNullOrEmpty( SysInformation.GetSysTitle( SysInformation.SysInfo ) ) )
                {
                    paramList.Add( new ReportParameter( "SysInfo_Title" , SysInformation.GetDefaultSysTitle( SysInformation.SysInfo ) ) );
                }
                else
                {
                    paramList.Add( new ReportParameter( "SysInfo_Title" , SysInformation.GetSysTitle( SysInformation.SysInfo ) ) );
                }

                // TXDM carries the row count as text, "0" when the list is null; three rows give
                // "3".
                paramList.Add( new ReportParameter( "TXDM" , shfkList == null ? "0" : shfkList.Count.ToString( ) ) );
                // DATE takes fkrq from the first row only, and is empty when there are no rows.
                paramList.Add( new ReportParameter( "DATE" , shfkList != null && shfkList.Count > 0 ? shfkList [ 0 ].fkrq : string.Empty ) );

                string tips = string.Empty;
                string contactInfo = new CertificationCollectingBizLogic( ).GetContactInfo( );
                tips = string.Concat( "温馨提示:" , "请及时领取单证" , string.Concat( "(" , contactInfo , ")" ) );
                paramList.Add( new ReportParameter( "TIPS" , tips ) );

                // FKYJDATE and FKYJ are added only for the GJXWZ version type; FKYJ is "否" only
                // when GetMaxZBVersion returns exactly "N", and "是" for any other value.
                if( GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GJXWZ )
                {
                    string FKYJ = string.Empty;
                    string FKYJRQ = objCBZ.GetYJDate( );
                    if( new CertificationCollectingBizLogic( ).GetMaxZBVersion( ) == "N" )
                    {
                        FKYJ = "否";
                    }
                    else
                    {
                        FKYJ = "是";
                    }
                    paramList.Add( new ReportParameter( "FKYJDATE" , FKYJRQ ) );
                    paramList.Add( new ReportParameter( "FKYJ" , FKYJ ) );
                }

                IList<YdCode> codeList = new CertificationCollectingBizLogic( ).GetDZcodeShydfk( );

                // printParamList and printTableNames are paired by position: shfkList fills
                // CertificateReceivingInformation and codeList fills YdCode, so both lists must
                // keep the same order.
                List<object> printParamList = new List<object>( );
                printParamList.Add( shfkList );
                printParamList.Add( codeList );

                List<string> printTableNames = new List<string>( );
                printTableNames.Add( "CertificateReceivingInformation" );
                printTableNames.Add( "YdCode" );

                // The empty check comes after all parameters are built, so the business-logic
                // calls above still run when nothing is printed; the caller gets an empty string
                // and IsShowMessageText is raised.
                if( shfkList == null || shfkList.Count <= 0 )
                {
                    IsShowMessageText = true;
                    rValue = "";
                    return rValue;
                }

                Frm_PrintDialog objFrm = new Frm_PrintDialog( );
                objFrm.PrintReport( strReportDllFullName , printParamList , printTableNames , paramList.ToArray( ) , GlobalSystemParam.CurrentSBVersionType.ToString( ) , null );
                // ShowDialog blocks until the dialog closes, and "打印完成" is returned once it does,
                // whatever the user did in it.
                objFrm.ShowDialog( );
                rValue = "打印完成";
            }
            catch( Exception ex )
            {
                // Any exception is logged and turned into the failure message instead of being
                // rethrown.
                FileLogHelper.WriteLog( ex , "单证领取打印异常" );
                rValue = "单证领取打印失败";
            }

            return rValue;
        }
        #endregion

        #region 读取数据
        /// <summary>
        /// 读取数据.
        /// </summary>
        public void ReadAuditDataList_SHFK( )
        {
            // ExcutSCByCore runs first, before the feedback list is read.
            new CertificationCollectingBizLogic( ).ExcutSCByCore( );

            // Foreign-trade versions read the WM feedback list; every other version reads the SC
            // list.
            if( GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade )
            {
                shfkList = new ObservableCollection<dzydfk_info>( new CertificationCollectingBizLogic( ).ReadWMAuditingFeedbackDataList<dzydfk_info>( ) );
            }
            else
            {
                shfkList = new ObservableCollection<dzydfk_info>( new CertificationCollectingBizLogic( ).ReadSCAuditingFeedbackDataList<dzydfk_info>( ) );
            }

            if( shfkList != null )
            {
                // ChangeMean runs on the new list before a row is selected.
                ChangeMean( );
            }

            #region 获取第一个List选择第一个
            if( shfkList != null && shfkList.Count != 0 )
            {
                // The first row becomes both FeedBackDataSelectItem and Information; an empty list
                // leaves the previous selection as it was.
                FeedBackDataSelectItem = shfkList [ 0 ];
                Information = this.FeedBackDataSelectItem;
            }
            #endregion
        }

        /// <summary>
        /// 读取数据[审核反馈打印].
        /// </summary>
        public void ReadAuditDataList_SHFKPrint( )
        {
            // Same steps as ReadAuditDataList_SHFK, but the list comes from the Print variants of
            // the read calls.
            new CertificationCollectingBizLogic( ).ExcutSCByCore( );

            if( GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade )
            {
                shfkList = new ObservableCollection<dzydfk_info>( new CertificationCollectingBizLogic( ).ReadWMAuditingFeedbackDataListPrint<dzydfk_info>( ) );
            }
            else
            {
                shfkList = new ObservableCollection<dzydfk_info>( new CertificationCollectingBizLogic( ).ReadSCAuditingFeedbackDataListPrint<dzydfk_info>( ) );
            }

            if( shfkList != null )
            {
                ChangeMean( );
            }

            #region 获取第一个List选择第一个
            if( shfkList != null && shfkList.Count != 0 )
            {
                FeedBackDataSelectItem = shfkList [ 0 ];
                Information = this.FeedBackDataSelectItem;
            }
            #endregion
        }
        #endregion

        #region 刷新集合列表数据
        /// <summary>
        /// 刷新集合列表数据.
        /// </summary>
        /// <param name="dataEntity">更改后的数据.</param>
        /// <param name="keyValue">当前选择的数据.</param>
        public void RefreshCollection( IDataInfo dataEntity , string keyValue )
        {
            // The edited entity is refreshed before its status name is set and before it is put
            // into the collection.
            dataEntity.Refresh( );

            #region 状态名称
            // The type test reads AsEntity's runtime type name while the cast is applied to
            // dataEntity, so dataEntity must be of that type whenever AsEntity is. zt "0", "1" and
            // "2" map to 未领, 已领 and 作废; any other value leaves ztmc unchanged.
            if( AsEntity.GetType( ).Name == "ReturnShipmentBackTaxesCertificateEntity" )
            {
                ReturnShipmentBackTaxesCertificateEntity wmEntity = ( ReturnShipmentBackTaxesCertificateEntity ) dataEntity;
                if( wmEntity.zt == "0" )
                {
                    wmEntity.ztmc = "未领";
                }
                else if( wmEntity.zt == "1" )
                {
                    wmEntity.ztmc = "已领";
                }
                else if( wmEntity.zt == "2" )
                {
                    wmEntity.ztmc = "作废";
                }
            }

            // Same zt-to-ztmc mapping for tgbs_info entities.
            if( AsEntity.GetType( ).Name == "tgbs_info" )
            {
                tgbs_info scEntity = ( tgbs_info ) dataEntity;
                if( scEntity.zt == "0" )
                {
                    scEntity.ztmc = "未领";
                }
                else if( scEntity.zt == "1" )
                {
                    scEntity.ztmc = "已领";
                }
                else if( scEntity.zt == "2" )
                {
                    scEntity.ztmc = "作废";
                }
            }
            #endregion

            //新增数据
            if( string.IsNullOrEmpty( keyValue ) )
            {
                // An empty keyValue means a new record: a copy is appended and selected, NMax
                // grows by one and IsAllSelected is cleared, with no row replaced.
                IDataInfo newEntity = ETRIMP_Common.CommonFunctions.GetCopyObject<IDataInfo>( dataEntity );
                ShowCollection.Add( newEntity );
                SelectItem = newEntity;
                NMax += 1;
                IsAllSelected = false;
                return;
            }

            bool isSelectItem = false;
            IDataInfo e;
            // The row to replace is the first entry of SelectedDC when any rows are checked;
            // SelectItem follows the new object only if it is that same entry. With nothing
            // checked, SelectItem itself is the target.
            if( SelectedDC.Any( ) )
            {
                e = SelectedDC.Values.First( );
                if( SelectItem == e )
                {
                    isSelectItem = true;
                }
            }
            else
            {
                isSelectItem = true;
                e = SelectItem;
            }

            // Without a target row nothing is replaced and the selection stays as it was.
            if( e == null )
            {
                return;
            }

            #region 替换集合里面的元素
            string selectKeyValue = e.GetPrimaryKeyValue();
            // Every row whose primary key equals the target's key is replaced, not just the first
            // match.
            for( int i = 0 ; i < ShowCollection.Count ; i++ )
            {
                string collectionKeyValue = ShowCollection [ i ].GetPrimaryKeyValue();
                if( collectionKeyValue == selectKeyValue )
                {
                    ShowCollection [ i ] = dataEntity;
                }
            }
            #endregion

            // The SelectedDC entry for keyValue now holds the new object and is marked Selected,
            // so its check state carries over.
            if( SelectedDC.ContainsKey( keyValue ) )
            {
                SelectedDC [ keyValue ] = dataEntity;
                dataEntity.Selected = true;
            }

            // SelectItem is set last so it points at the object now held in ShowCollection.
            if( isSelectItem )
            {
                SelectItem = dataEntity;
            }
        }
        #endregion
    }
}
