/*
 * Looks up code rows in in-memory DataTables by one text key, merges two loaded entity
 * dictionaries, and handles file picking for an import. Each lookup runs DataTable.Select only on
 * the first call for a key and caches the first match, or null when nothing matches, so later
 * calls read the dictionary alone.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElraDor.Helper;
using System.Windows;
using DradaZo;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        private DataRow getCodeC_IND(string city)
        {
            if (!oeCzJyVcFx.ContainsKey(city))
            {
                // Sorting by ID means a city listed twice returns the row with the lowest ID.
                DataRow[] drset = cmcode.Select("城市='" + city + "'", "ID");
                if (drset.Length > 0)
                {
                    oeCzJyVcFx[city] = drset[0];
                }
                else
                {
                    // Storing null caches a miss too, so an unknown key is not searched again and
                    // callers must handle a null row.
                    oeCzJyVcFx[city] = null;
                }
            }
            return oeCzJyVcFx[city];
        }
        private DataRow getCodeWeather(string weatherType)
        {
            if (!RQLzzbfS1g.ContainsKey(weatherType))
            {
                DataRow[] drset = tdcode.Select("天气类型='" + weatherType + "'");
                if (drset.Length > 0)
                {
                    RQLzzbfS1g[weatherType] = drset[0];
                }
                else
                {
                    RQLzzbfS1g[weatherType] = null;
                }
            }
            return RQLzzbfS1g[weatherType];
        }
        private DataRow getCodeB_IND(string industry)
        {
            if (!bMW699otlIq.ContainsKey(industry))
            {
                DataRow[] drset = bicode.Select("职业类别='" + industry + "'");
                if (drset.Length > 0)
                {
                    bMW699otlIq[industry] = drset[0];
                }
                else
                {
                    bMW699otlIq[industry] = null;
                }

            }
            return bMW699otlIq[industry];//数据行
        }

        private void loadCode()
        {
            Dictionary<string, Dictionary<string, string>> dicInd = KQY69q5BP9B.LoadEntitiesDictionary("WeatherString", "");
            Dictionary<string, Dictionary<string, string>> dicWeather = KQY69q5BP9B.LoadEntitiesDictionary("Province", "");
            // A fresh dictionary replaces the old one on every call, so keys missing from the new
            // loads are dropped.
            NOM69A86jqN = new Dictionary<string, Dictionary<string, string>>();
            foreach (var pair in dicInd)
            {
                NOM69A86jqN.Add(pair.Key, pair.Value);
            }
            // 添加 dicWeather 中剩余的键值对
            foreach (var pair in dicWeather)
            {
                // A key present in both results keeps the value from the first load.
                if (!NOM69A86jqN.ContainsKey(pair.Key))
                {
                    NOM69A86jqN.Add(pair.Key, pair.Value);
                }
            }
        }

        private void selectFile()
        {
            ErrowText = "";
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "";
            dialog.Multiselect = true;
            // Clearing the paths before the dialog opens leaves them empty if the dialog is
            // cancelled.
            FilePath = "";
            FilePaths = null;
            bool? result = dialog.ShowDialog();
            if (result != true)
            {
                return;
            }
            FilePath = dialog.FileNames[0];
            FilePaths = dialog.FileNames;
            // Only the first filter entry sets the flag; any other entry clears it but keeps the
            // chosen paths.
            if (dialog.FilterIndex != 1)
            {
                XL369ZncxaO = false;
                return;
            }
            XL369ZncxaO = true;
            // With several files chosen, FilePaths keeps them all while FilePath is cleared and
            // the error area is shown.
            if (FilePaths.Count() > 1)
            {
                ErrowText = "";
                FilePath = "";
                ImportErrowVisibility = Visibility.Visible;
            }
        }
    }
}
