/*
 * Runs a data check chosen by CheckType: shipment inventory, transfer stock or stock. Each branch
 * first resets its search and add-mode state on the UI thread. It then stops early if a required
 * customs declaration collection is null or empty, repeating the reset before returning. The
 * shipment inventory and stock branches then start an inquiry on their info objects, while the
 * transfer stock branch ends after its collection checks. Any other CheckType only clears
 * ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using Entities.CustomsDeclaration;
using ElraDor.Helper;
using TelriRix.Model;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Threading;
using ElraDor.Model;
using MahApps.Metro.Controls;
using TelriRix.Helper;
using ETRIMP_InterfaceClassLibraryLogic;
using Application = System.Windows.Application;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        public void CheckRatesing()
        {
            // While an upload is in progress the whole call does nothing, and ErrorMsg and every
            // other field keep their current values.
            if (UpLoading)
            {
                return;
            }
            ErrorMsg ="";

            if (CheckType==HLCheckType.ShipmentInventory)
            {
                #region 出库单校验
                UpLoading = false;
                // Dispatcher.Invoke runs this reset synchronously on the UI thread, so ShipOrder,
                // IsTianShuiShip and SearchTxt are cleared before the collection test below is
                // made.
                Action action = () => { ShipOrder = string.Empty; IsTianShuiShip = false; SearchTxt = ""; };
                Application.Current.Dispatcher.Invoke(action);
                // Both system types apply the same export collection test. A null or empty
                // collection repeats the reset and ends the check without calling the inquiry.
                if (GlobalSystemParam.CurrentSBVersionType!= DeclareSystemType.CIQ_SystemType)
                {
                    if (CustomsDeclarationForExportCollection == null || CustomsDeclarationForExportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }

                }
                else
                {
                    if (CustomsDeclarationForExportCollection == null || CustomsDeclarationForExportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }
                }


                ErrorMsg = "";



                // Under the CIQ system the list has one entry, so ShipOrderS becomes "货物".
                // Otherwise the list is empty, and String.Join gives ShipOrderS an empty string.
                if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.CIQ_SystemType)
                {
                    CargoorProduct_HL=new List<string> { "货物" };
                }
                else
                {
                    CargoorProduct_HL=new List<string>();
                }
                Action action1 = () => { ShipOrderS = String.Join(";", CargoorProduct_HL); };
                Application.Current.Dispatcher.Invoke(action1);

                // The outbound inquiry runs last, on the UI thread, after ShipOrderS has been set.
                Action ckinfo = () => { ckyzinfo.Inquiry(); };
                Application.Current.Dispatcher.Invoke(ckinfo);
                #endregion

            }
            else if (CheckType == HLCheckType.TXStock)
            {
                #region 13位转储清单
                UpLoading = false;
                // Clears the search text and clears ckyzinfo only when it is in add mode.
                Action action = () =>
                {
                    SearchTxt = "";
                    if (ckyzinfo.IsAdd)
                    {
                        ckyzinfo.Clear();
                    }

                };
                Application.Current.Dispatcher.Invoke(action);
                // Both an import and an export collection must be non-empty. The CIQ system tests
                // its own import collection in place of the general one. If both tests pass, the
                // branch ends with no further work.
                if (GlobalSystemParam.CurrentSBVersionType != DeclareSystemType.CIQ_SystemType)
                {
                    if (CustomsDeclarationForImportCollection == null || CustomsDeclarationForImportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }
                    if (CustomsDeclarationForExportCollection == null || CustomsDeclarationForExportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }

                }
                else
                {
                    if (CustomsDeclarationForImportCollectionCIQ == null || CustomsDeclarationForImportCollectionCIQ.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }
                    if (CustomsDeclarationForExportCollection == null || CustomsDeclarationForExportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }
                }

                #endregion

            }
            else if (CheckType == HLCheckType.Stock)
            {
                #region 入库单进行校验
                UpLoading = false;
                // Same reset as the transfer stock branch, but it applies to rkyzinfo.
                Action action = () =>
                    {
                        SearchTxt = "";
                        if (rkyzinfo.IsAdd)
                        {
                            rkyzinfo.Clear();
                        }

                    };
                Application.Current.Dispatcher.Invoke(action);
                // As in the shipment branch, the export collection test is identical for both
                // system types.
                if (GlobalSystemParam.CurrentSBVersionType!= DeclareSystemType.CIQ_SystemType)
                {
                    if (CustomsDeclarationForExportCollection == null || CustomsDeclarationForExportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }

                }
                else
                {
                    if (CustomsDeclarationForExportCollection == null || CustomsDeclarationForExportCollection.Count == 0)
                    {
                        Application.Current.Dispatcher.Invoke(action);
                        return;
                    }
                }


                ErrorMsg = "";

                // The stock inquiry runs on the UI thread only after the export collection check
                // has passed.
                Action rkAction = () => { rkyzinfo.Inquiry(); };
                Application.Current.Dispatcher.Invoke(rkAction);
                #endregion
            }
        }
    }
}
