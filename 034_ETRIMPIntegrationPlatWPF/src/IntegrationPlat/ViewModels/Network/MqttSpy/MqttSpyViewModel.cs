/*
 * Maps a display key to a label: Key1 through Key7 get fixed text, Key0 reads a flag from the
 * first row of the settings DataSet, and any other key is built from its own text.
 */
using System;
using System.Data;
using System.Windows;
using ElraDor.Helper;
using MahApps.Metro.Controls.Dialogs;

namespace IntegrationPlat.ViewModels.Network.MqttSpy
{
	internal partial class MqttSpyViewModel : ObservableObject
	{
		/// <summary>The settings rows the labels read (declared nowhere in the first commit).</summary>
		private object _settingsData;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] private string GetDisplayName(string name)
{
    string c = string.Empty; DataSet d;
    switch (name)
    {
        case "Key0":
           // If _settingsData is not a DataSet, d is null, the guard below fails and c stays
           // empty.
           d = this._settingsData as DataSet;
            try
            {
                if (d != null && d.Tables.Count > 0 && d.Tables[0].Rows.Count > 0)
                {
                    // Only the exact string "true" selects the first label; any other value,
                    // DBNull included, selects the second.
                    if (d.Tables[0].Rows[0]["DoType"].ToString() == "true")
                        c= "是";
                    else
                        c="否";
                }
            }
            finally
            {
                if (d != null)
                    d.Dispose();
            }
            break;
        case "Key1":
            c = "接口名称";
            break;
        case "Key2":
            c = "接口地址";
            break;
        case "Key3":
            c = "发布的主题";
            break;
        case "Key4":
            c = "数据提供者";
            break;
        case "Key5":
            c = "接口协议";
            break;
        case "Key6":
			c = "负载数据";
            break;
        case "Key7":
            c = "Text7";
            break;
        case "Key8":
        case "Key9":
        case "Key10":
            // For "Key8" neither substring occurs, so "Key8" comes back unchanged.
            c = name.Replace("RemoveText", "").Replace("OldText", "SuffixText");
            break;
        default:
            // Example: "AbcRemoveText" becomes "Abc", then "AbcSuffixText".
            c = name.Replace("RemoveText", "") + "SuffixText";
            break;
    }
    return c;
}
	}
}
