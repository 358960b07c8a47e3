using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using DalraRex.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DalraRex.ViewModel
{
    public  partial class AdjustmentViewModel : ObservableObject
    {
        public AdjustmentViewModel(sbyyEntity model_s = null, List<HLModelEntity> usdHl = null, List<HLModelEntity> yb_bzHl = null, List<HLModelEntity> zf_bzHl = null, List<HLModelEntity> bf_bzHl = null, List<HLModelEntity> usdHl_import = null, List<HLModelEntity> yf_bzHl = null)
        {
            us.Listsb.Clear();
            us.list_spxx.Clear();
            us.list_spxx2.Clear();
            us.currencycode_zf_bz.Clear();
            us.currencycode_bf_bz.Clear();
            us.currencycode_yb_bz.Clear();
            us.ComboBoxCollections_HL.Clear();
            us.modelEntity = model_s;
            us.list_spxx = (List<sbtrspxxEntity>)ControlSuppliment.DeepCopy(Listsb);

            if (usdHl != null && usdHl.Count > 0)
            {
                for(int i=0;i< usdHl.Count;i++)
                {
                    HLModelEntity model = new HLModelEntity();
                    model.sb_ym = usdHl[i].sb_ym;
                    model.bicode = usdHl[i].bicode;
                    model.biname = us.CurrencyTypes.Where(item => item.bicode == usdHl[i].bicode).ToList()[0].biname;
                    us.ComboBoxCollections_HL.Add(model);
                }
            }


            //yb_bz
            if (yb_bzHl != null && yb_bzHl.Count > 0)
            {
                for (int i = 0; i < yb_bzHl.Count; i++)
                {
                    HLModelEntity model = new HLModelEntity();
                    model.sb_ym = yb_bzHl[i].sb_ym;
                    model.bicode = yb_bzHl[i].bicode;
                    model.biname = us.CurrencyTypes.Where(item => item.bicode == yb_bzHl[i].bicode).ToList()[0].biname;
                    us.ComboBoxCollections_HL.Add(model);
                }
            }
            //zf_bz
            if (zf_bzHl != null && zf_bzHl.Count > 0)
            {
                for (int i = 0; i < zf_bzHl.Count; i++)
                {
                    HLModelEntity model = new HLModelEntity();
                    model.sb_ym = zf_bzHl[i].sb_ym;
                    model.bicode = zf_bzHl[i].bicode;
                    model.biname = us.CurrencyTypes.Where(item => item.bicode == zf_bzHl[i].bicode).ToList()[0].biname;
                    us.ComboBoxCollections_HL.Add(model);
                }
            }

            //bf_bz
            if (bf_bzHl != null && bf_bzHl.Count > 0)
            {
                for (int i = 0; i < bf_bzHl.Count; i++)
                {
                    HLModelEntity model = new HLModelEntity();
                    model.sb_ym = bf_bzHl[i].sb_ym;
                    model.bicode = bf_bzHl[i].bicode;
                    model.biname = us.CurrencyTypes.Where(item => item.bicode == bf_bzHl[i].bicode).ToList()[0].biname;
                    us.ComboBoxCollections_HL.Add(model);
                }
            }


            //import




            if (usdHl_import != null && usdHl_import.Count > 0)
            {
                bool ok = true;
                for (int i = 0; i < usdHl_import.Count; i++)
                {
                    ok = us.ComboBoxCollections_HL.Where(item => item.sb_ym==usdHl_import[i].sb_ym && item.bicode==usdHl_import[i].bicode).ToList().Count > 0;
                    if (!ok)
                    {
                        HLModelEntity model = new HLModelEntity();
                        model.sb_ym = usdHl_import[i].sb_ym;
                        model.bicode = usdHl_import[i].bicode;
                        model.biname = us.CurrencyTypes.Where(item => item.bicode == usdHl_import[i].bicode).ToList()[0].biname;
                        us.ComboBoxCollections_HL.Add(model);
                    }
                }
            }

            //yb_bz
            if (yb_bzHl != null && yb_bzHl.Count > 0)
            {
                bool ok = true;
                for (int i = 0; i < yb_bzHl.Count; i++)
                {
                    ok = us.ComboBoxCollections_HL.Where(item => item.sb_ym == yb_bzHl[i].sb_ym && item.bicode == yb_bzHl[i].bicode).ToList().Count > 0;
                    if (!ok)
                    {
                        HLModelEntity model = new HLModelEntity();
                        model.sb_ym = yb_bzHl[i].sb_ym;
                        model.bicode = yb_bzHl[i].bicode;
                        model.biname = us.CurrencyTypes.Where(item => item.bicode == yb_bzHl[i].bicode).ToList()[0].biname;
                        us.ComboBoxCollections_HL.Add(model);
                    }
                }
            }
            //zf_bz
            if (zf_bzHl != null && zf_bzHl.Count > 0)
            {
                bool ok = true;
                for (int i = 0; i < zf_bzHl.Count; i++)
                {
                    ok = us.ComboBoxCollections_HL.Where(item => item.sb_ym == zf_bzHl[i].sb_ym && item.bicode == zf_bzHl[i].bicode).ToList().Count > 0;
                    if (!ok)
                    {
                        HLModelEntity model = new HLModelEntity();
                        model.sb_ym = zf_bzHl[i].sb_ym;
                        model.bicode = zf_bzHl[i].bicode;
                        model.biname = us.CurrencyTypes.Where(item => item.bicode == zf_bzHl[i].bicode).ToList()[0].biname;
                        us.ComboBoxCollections_HL.Add(model);
                    }
                }
            }

            //bf_bz
            if (bf_bzHl != null && bf_bzHl.Count > 0)
            {
                bool ok = true;
                for (int i = 0; i < bf_bzHl.Count; i++)
                {
                    ok = us.ComboBoxCollections_HL.Where(item => item.sb_ym == bf_bzHl[i].sb_ym && item.bicode == bf_bzHl[i].bicode).ToList().Count > 0;
                    if (!ok)
                    {
                        HLModelEntity model = new HLModelEntity();
                        model.sb_ym = bf_bzHl[i].sb_ym;
                        model.bicode = bf_bzHl[i].bicode;
                        model.biname = us.CurrencyTypes.Where(item => item.bicode == bf_bzHl[i].bicode).ToList()[0].biname;
                        us.ComboBoxCollections_HL.Add(model);
                    }
                }
            }
            //yfyb_bz
            if (yf_bzHl != null && yf_bzHl.Count > 0)
            {
                bool ok = true;
                for (int i = 0; i < yf_bzHl.Count; i++)
                {
                    ok = us.ComboBoxCollections_HL.Where(item => item.sb_ym == yf_bzHl[i].sb_ym && item.bicode == yf_bzHl[i].bicode).ToList().Count > 0;
                    if (!ok)
                    {
                        HLModelEntity model = new HLModelEntity();
                        model.sb_ym = yf_bzHl[i].sb_ym;
                        model.bicode = yf_bzHl[i].bicode;
                        model.biname = us.CurrencyTypes.Where(item => item.bicode == yf_bzHl[i].bicode).ToList()[0].biname;
                        us.ComboBoxCollections_HL.Add(model);
                    }
                }
            }
        }
    }
}
