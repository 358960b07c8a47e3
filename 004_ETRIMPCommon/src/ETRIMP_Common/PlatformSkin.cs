/*
 * Loads a named skin from the XML file at Conf/PlatformSkinConfig.xml into a PlatformSkinEntity of
 * bitmaps and stores the result in GlobalSystemParam.Currentskin. Both constructors and ChangeSkin
 * do this the same way: each calls GetSkin with a skin name and assigns whatever it returns.
 * GetSkin finds the skin's element, then walks its child elements. For each child,
 * IndexOfDictionary turns the element name into a case number, and GetSkin loads images from that
 * element's attributes. The name-to-number table is built on the first lookup and kept in
 * LookupTables.NameCache, where later lookups find it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Entities.PlatFormEntities;

namespace ETRIMP_Common
{
    /// <summary>
    /// Has no state of its own, so every constructor or ChangeSkin call replaces the shared
    /// GlobalSystemParam.Currentskin, possibly with null.
    /// </summary>
    public class PlatformSkin
    {
        /// <summary>
        /// Uses "BigBlue" as the skin name, so the XML must contain a SkinBigBlue element under the
        /// root.
        /// </summary>
        public PlatformSkin()
        {
            GlobalSystemParam.Currentskin = GetSkin("BigBlue");
        }

        public PlatformSkin(string skinType)
        {
            GlobalSystemParam.Currentskin = GetSkin(skinType);
        }

        /// <summary>
        /// Returns null when the file is missing, the root is absent or not named Skin, or the skin
        /// element is not found. Otherwise it returns the entity, even when it is only partly
        /// filled.
        /// </summary>
        private PlatformSkinEntity GetSkin(string skinType="Blue")
        {
            var skin = new PlatformSkinEntity();
            // The path is relative, so File.Exists and Load resolve it against the process's
            // current working directory. Image paths taken from attributes are resolved the same
            // way by Bitmap.
            var path = "Conf/PlatformSkinConfig.xml";
            try
            {
                XmlDocument xmlObj = new XmlDocument();
                if (!File.Exists(path))
                    return null;
                xmlObj.Load(path);

                if (xmlObj.DocumentElement == null)
                    return null;

                // The root element must be named exactly Skin, and the match is case-sensitive.
                if (xmlObj.DocumentElement.Name != "Skin")
                    return null;

                // The element name is "Skin" plus the skin type, and only direct children of the
                // root are searched. For example, "Blue" selects the first child named SkinBlue.
                var node = xmlObj.DocumentElement.SelectSingleNode("Skin" + skinType);
                if (node == null)
                    return null;
                // The loop variable is typed XmlElement, so a non-element child such as an XML
                // comment or text throws InvalidCastException. The empty catch ends the loop there
                // and keeps whatever images were already loaded.
                foreach (XmlElement xe in node.ChildNodes)
                {
                    // An unknown element name returns -1, which matches no case, so the element is
                    // ignored. Later elements are still processed.
                    switch (IndexOfDictionary(xe.Name))
                    {
                        case 0:
                            // Inside the switch, continue moves on to the next child element, so a
                            // blank attribute only skips this element.
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormTop")))
                                continue;
                            skin.FormTop = new System.Drawing.Bitmap(xe.GetAttribute("FormTop"));
                            break;
                        // FormTitleNormal also takes its image path from the FormTop attribute, as
                        // the single-image cases do.
                        case 1:
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormTop")))
                                continue;
                            skin.FormTitle = new System.Drawing.Bitmap(xe.GetAttribute("FormTop"));
                            break;
                        // In two-state buttons, FormMin gives NormalImage and FormMinHover gives
                        // MoveImage. Each attribute is optional on its own, and a missing one
                        // leaves that image as the entity already had it.
                        case 2:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.ChangeSkin.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.ChangeSkin.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 3:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.Help.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.Help.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 4:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.Setting.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.Setting.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 5:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.FormMin.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.FormMin.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 6:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.FormMax.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.FormMax.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 7:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.FormNormal.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.FormNormal.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 8:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.FormClose.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.FormClose.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 9:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.FormNotice.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.FormNotice.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        // Only a normal image is read here, so any hover attribute on
                        // EnterpriseInfoNormal is not used.
                        case 10:
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                continue;
                            skin.EnterpriseInfo.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            break;
                        case 11:
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormTop")))
                                continue;
                            // Case 11 comes from the element name FormBackgroundNormal in the
                            // lookup table.
                            skin.EnterpriseInfoBackground = new System.Drawing.Bitmap(xe.GetAttribute("FormTop"));
                            break;
                        case 12:
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormTop")))
                                continue;
                            skin.FormBottom = new System.Drawing.Bitmap(xe.GetAttribute("FormTop"));
                            break;
                        case 13:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.ContactUs.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.ContactUs.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            break;
                        case 14:
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormTop")))
                                continue;
                            // Case 14 comes from the element name BackSettingNormal in the lookup
                            // table.
                            skin.ContactUsBackground = new System.Drawing.Bitmap(xe.GetAttribute("FormTop"));
                            break;
                        // Tabs have no hover image. Instead BackFormMin supplies FocusImage, for
                        // example FormMin="a.png" BackFormMin="b.png" loads a.png as normal and
                        // b.png as focus.
                        case 15:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.TabSetting.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("BackFormMin")))
                                skin.TabSetting.FocusImage = new System.Drawing.Bitmap(xe.GetAttribute("BackFormMin"));
                            break;
                        case 16:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.TabSystemInfo.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("BackFormMin")))
                                skin.TabSystemInfo.FocusImage = new System.Drawing.Bitmap(xe.GetAttribute("BackFormMin"));
                            break;
                        // Reads four states: FormMin as normal, FormMinHover as move,
                        // SaveSettingClick as click and BackFormMin as focus. Each is loaded only
                        // when its attribute is not blank.
                        case 17:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.SaveSetting.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.SaveSetting.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("SaveSettingClick")))
                                skin.SaveSetting.ClickImage = new System.Drawing.Bitmap(xe.GetAttribute("SaveSettingClick"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("BackFormMin")))
                                skin.SaveSetting.FocusImage = new System.Drawing.Bitmap(xe.GetAttribute("BackFormMin"));
                            break;
                        // BrowseFileNormal reads the same four attributes as SaveSettingNormal,
                        // including the SaveSettingClick attribute for its click image.
                        case 18:
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMin")))
                                skin.BrowseFile.NormalImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMin"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("FormMinHover")))
                                skin.BrowseFile.MoveImage = new System.Drawing.Bitmap(xe.GetAttribute("FormMinHover"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("SaveSettingClick")))
                                skin.BrowseFile.ClickImage = new System.Drawing.Bitmap(xe.GetAttribute("SaveSettingClick"));
                            if (!string.IsNullOrWhiteSpace(xe.GetAttribute("BackFormMin")))
                                skin.BrowseFile.FocusImage = new System.Drawing.Bitmap(xe.GetAttribute("BackFormMin"));
                            break;
                        case 19:
                            if (string.IsNullOrWhiteSpace(xe.GetAttribute("FormTop")))
                                continue;
                            skin.FormAbout = new System.Drawing.Bitmap(xe.GetAttribute("FormTop"));
                            break;
                    }
                }
            }
            catch { }

            // Any exception from Load, from an XPath built from the skin type, or from Bitmap (for
            // example a missing image file) is swallowed. The entity is returned with only the
            // images set before the failure.
            return skin;
        }

        /// <summary>
        /// Reloads from disk on every call, so edits to the XML or the image files are picked up. A
        /// failed lookup sets the shared skin to null.
        /// </summary>
        public void ChangeSkin(string skinType)
        {
            GlobalSystemParam.Currentskin = GetSkin(skinType);
        }

        /// <summary>
        /// Maps a child element name to the case number used in GetSkin, and returns -1 for a null
        /// or unlisted name.
        /// </summary>
        private int IndexOfDictionary(string key)
        {
            if (key == null)
            {
                return -1;
            }
            Dictionary<string, int> dict;
            // The table is built only while the shared cache is null. After that, every instance
            // and call reuses the same dictionary.
            if ((dict = LookupTables.NameCache) == null)
            {
                // The capacity of 20 equals the number of entries. Adding a name that is already
                // present would throw ArgumentException on the first lookup.
                Dictionary<string, int> dictionary = new Dictionary<string, int>(20);
                dictionary.Add("FormTopNormal", 0);
                dictionary.Add("FormBottomNormal", 12);
                dictionary.Add("FormBackgroundNormal", 11);
                dictionary.Add("FormAboutNormal", 19);
                dictionary.Add("FormTitleNormal", 1);
                dictionary.Add("FormMinNormal", 5);
                dictionary.Add("FormMaxNormal", 6);
                dictionary.Add("FormNormalNormal", 7);
                dictionary.Add("FormCloseNormal", 8);
                dictionary.Add("FormHelpNormal", 3);
                dictionary.Add("FormSettingNormal", 4);
                dictionary.Add("FormNoticeNormal", 9);
                dictionary.Add("EnterpriseInfoNormal", 10);
                dictionary.Add("TabSettingNormal", 15);
                dictionary.Add("TabSystemInfoNormal", 16);
                dictionary.Add("SaveSettingNormal", 17);
                dictionary.Add("BackSettingNormal", 14);
                dictionary.Add("ChangeSkinNormal", 2);
                dictionary.Add("ContactUsNormal", 13);
                dictionary.Add("BrowseFileNormal", 18);
                LookupTables.NameCache = dictionary;
                dict = dictionary;
            }
            int result;
            // The dictionary uses the default string comparer, so element names must match
            // exactly, including case. For example, "FormMinNormal" gives 5, but "formminnormal"
            // gives -1.
            if (dict.TryGetValue(key, out result))
            {
                return result;
            }
            return -1;
        }
    }
}
