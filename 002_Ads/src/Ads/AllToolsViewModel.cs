/*
 * Builds the rows of the all-tools grid and filters them. The constructor first sets VisibleExport
 * from an admin check, which reads a sign-in settings file and compares its email. It then calls
 * GetData, which loads the ribbon XML (online path first, local path as fallback) and walks each
 * panel and its nested items. GetData looks up each item's Id through AToolAllItems.SelectTool and
 * adds one row per panel and one per known tool. SearchAccount later installs a name-prefix filter
 * on the WPF default view of the same collection.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows.Data;
using System.Xml;
using Text = System.Text.Encoding;
using Convert = System.Convert;

namespace Ads;

public class AllToolsViewModel : ViewModelBase
{
    public string VisibleExport { get; set; }

    /// <summary>
    /// Both labels are looked up once per instance, with keys that are stored Base64-encoded and
    /// decoded as UTF-8 before the AToolLanguage lookup.
    /// </summary>
    public string AllTool { get; set; } = AToolLanguage.GetString(Text.UTF8.GetString(Convert.FromBase64String("QWxsVG9vbF9MYWJlbA==")));
    public string XemThem { get; set; } = AToolLanguage.GetString(Text.UTF8.GetString(Convert.FromBase64String("QWxsVG9vbF9MYWJlbF9TZWVBbGw=")));

    public ObservableCollection<AllToolExtension> AllToolExtensions { get; set; } = new();
    public AllToolsViewModel()
    {
        CheckAToolAdmin();
        GetData();
    }

    /// <summary>
    /// VisibleExport gets one of two encoded texts. The first of them is the same encoded text that
    /// GetData uses as the attribute name on items.
    /// </summary>
    internal void CheckAToolAdmin()
    {
        if (CheckUserAToolAdmin())
        {
            VisibleExport = Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="));
        }
        else
        {
            VisibleExport = Text.UTF8.GetString(Convert.FromBase64String("SGlkZGVu"));
        }
    }

    /// <summary>
    /// Returns true only when every step passes: the file exists, it deserializes to a non-null
    /// setting, the email is non-empty, and it equals AConstraint.AminEmail exactly (ordinal,
    /// case-sensitive). Any exception along the way also yields false.
    /// </summary>
    internal bool CheckUserAToolAdmin()
    {
        // check file json user
        try
        {
            // The settings file name is Base64-encoded and is resolved under
            // AConstraint.DataATool.
            string pathSignInSetting = Path.Combine(AConstraint.DataATool, Text.UTF8.GetString(Convert.FromBase64String("U2lnbkluU2V0dGluZy5qc29u")));
            if (!File.Exists(pathSignInSetting))
            {
                return false;
            }
            SettingRepository<SignInSetting> repositorySignInSetting = new SettingRepository<SignInSetting>();
            SignInSetting signInSetting = repositorySignInSetting.GetSetting(pathSignInSetting);
            if (signInSetting == null)
            {
                return false;
            }
            string? email = signInSetting.Email;
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }
            if (!email.Equals(AConstraint.AminEmail))
            {
                return false;
            }
            return true;
        }
        catch
        {

        }
        // return result
        return false;
    }

    /// <summary>
    /// The collection is replaced, not cleared. The auto-property setter raises no notification, so
    /// the OnPropertyChanged call at the end is what announces the new instance.
    /// </summary>
    internal void GetData()
    {
        AllToolExtensions = new();
        // xml
        XmlDocument xmlDoc = new XmlDocument();
        AConstraint aConstraint = new AConstraint();
        bool isOnlineLoaded = true;
        try
        {
            // Any failure here, whether I/O, network or malformed XML, only switches to the local
            // file. A failure of the local load below is not caught and propagates out of the
            // constructor to the command's catch block.
            xmlDoc.Load(aConstraint.PathRibbonSettingOnline);
        }
        catch
        {
            isOnlineLoaded = false;
        }

        if (!isOnlineLoaded)
        {
            xmlDoc.Load(aConstraint.PathRibbonSetting);
        }

        // The document's direct children include the XML declaration and the root, so only an
        // element whose name matches the encoded root name is processed.
        foreach (XmlNode node in xmlDoc.ChildNodes)
        {
            if (node.NodeType == XmlNodeType.Element)
            {
                if (node.Name == Text.UTF8.GetString(Convert.FromBase64String("SW50ZXJmYWNlX05vZGU=")))
                {
                    // stt numbers panels across the whole document. It is passed through
                    // ToRomanNumeral, and the window's export later tells panels from buttons by
                    // whether Stt parses as a number.
                    int stt = 0;
                    foreach (XmlNode panelXml in node.ChildNodes)
                    {
                        if (panelXml.NodeType == XmlNodeType.Element && panelXml.Name == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QYW5lbA==")))
                        {
                            if (panelXml.Attributes != null)
                            {
                                // A panel without this encoded attribute throws here, outside the
                                // per-item try. That aborts GetData and leaves only the rows added
                                // so far.
                                string namePanel = panelXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("TmFtZQ=="))].Value;
                                stt++;
                                AllToolExtension topic = new AllToolExtension(stt.ToRomanNumeral(), AToolLanguage.GetString(namePanel), aConstraint);
                                AllToolExtensions.Add(topic);
                                // ItemRibbonExtension
                                int sttButton = 0;
                                foreach (XmlNode itemXml in panelXml.ChildNodes)
                                {
                                    // Each direct child of a panel gets its own try, so a failing
                                    // child is skipped and the next sibling continues. A failure
                                    // inside a container's loop, however, drops that container's
                                    // remaining children.
                                    try
                                    {
                                        string nameNode = itemXml.Name;
                                        // The Id attribute is read before the name is checked. Any
                                        // child lacking it, including a comment or text node whose
                                        // Attributes is null, throws and is skipped silently, and
                                        // a container must carry an Id too.
                                        string nameDll = itemXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("SWQ="))].Value;
                                        // First branch: the child itself is a leaf item with the
                                        // encoded name that is also used for leaf items at every
                                        // nested level below.
                                        if (nameNode == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QdXNoQnV0dG9u")))
                                        {
                                            ItemRibbonExtension itemExtension =
                                                AToolAllItems.SelectTool(RibbonMethod.DllName, nameDll);
                                            // When SelectTool finds no tool for the Id, the item
                                            // is skipped without consuming a row number.
                                            if (itemExtension != null)
                                            {
                                                // The counter advances before the encoded attribute
                                                // is read. If that attribute is missing, the throw
                                                // after this increment leaves a gap in the
                                                // numbering.
                                                sttButton++;
                                                string visible = itemXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="))].Value;
                                                // A button row combines the XML Id and the raw
                                                // visibility string with the name, tooltip, long
                                                // description, image and premium flag from the
                                                // matched ItemRibbonExtension.
                                                AllToolExtension button = new AllToolExtension(sttButton.ToString(), nameDll, itemExtension.NameTreeView,
                                                    itemExtension.Tooltip, itemExtension.LonAdsescription, itemExtension.Image, aConstraint,
                                                    itemExtension.IsPremium, visible);
                                                AllToolExtensions.Add(button);
                                            }
                                            // ItemRibbonExtension END
                                        }
                                        else if (nameNode == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QdWxsRG93bk1lbnU=")))
                                        {
                                            if (itemXml.Attributes != null)
                                            {
                                                foreach (XmlNode itemXml1 in itemXml.ChildNodes)
                                                {
                                                    string nodeName = itemXml1.Name;
                                                    string nameDll1 = itemXml1.Attributes[Text.UTF8.GetString(Convert.FromBase64String("SWQ="))].Value;
                                                    if (nodeName == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QdXNoQnV0dG9u")))
                                                    {
                                                        ItemRibbonExtension itemExtension =
                                                            AToolAllItems.SelectTool(RibbonMethod.DllName, nameDll1);
                                                        if (itemExtension != null)
                                                        {
                                                            sttButton++;
                                                            string visible = itemXml1.Attributes[Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="))].Value;
                                                            AllToolExtension button = new AllToolExtension(sttButton.ToString(), nameDll1, itemExtension.NameTreeView,
                                                                itemExtension.Tooltip, itemExtension.LonAdsescription, itemExtension.Image, aConstraint,
                                                                itemExtension.IsPremium, visible);
                                                            AllToolExtensions.Add(button);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (nameNode == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9TcGxpdEJ1dHRvbg==")))
                                        {
                                            if (itemXml.Attributes != null)
                                            {
                                                foreach (XmlNode itemXml11 in itemXml.ChildNodes)
                                                {
                                                    string nodeName1 = itemXml11.Name;
                                                    string nameDll2 = itemXml11.Attributes[Text.UTF8.GetString(Convert.FromBase64String("SWQ="))].Value;
                                                    if (nodeName1 == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9zcGxpdEJ1dHRvbk1haW4=")))
                                                    {
                                                        ItemRibbonExtension itemExtension =
                                                            AToolAllItems.SelectTool(RibbonMethod.DllName, nameDll2);
                                                        if (itemExtension != null)
                                                        {
                                                            sttButton++;
                                                            string visible = itemXml11.Attributes[Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="))].Value;
                                                            AllToolExtension button = new AllToolExtension(sttButton.ToString(), nameDll2, itemExtension.NameTreeView,
                                                                itemExtension.Tooltip, itemExtension.LonAdsescription, itemExtension.Image, aConstraint,
                                                                itemExtension.IsPremium, visible);
                                                            AllToolExtensions.Add(button);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Any other child name, including unknown ones, is
                                            // treated as a group. Its children may be leaves or
                                            // either container kind, which gives one more level of
                                            // nesting than the branches above.
                                            if (itemXml.Attributes != null)
                                            {
                                                foreach (XmlNode itemXml111 in itemXml.ChildNodes)
                                                {
                                                    string nodeName2 = itemXml111.Name;
                                                    string nameDll3 = itemXml111.Attributes[Text.UTF8.GetString(Convert.FromBase64String("SWQ="))].Value;
                                                    if (nodeName2 == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QdXNoQnV0dG9u")))
                                                    {
                                                        ItemRibbonExtension itemExtension =
                                                            AToolAllItems.SelectTool(RibbonMethod.DllName, nameDll3);
                                                        if (itemExtension != null)
                                                        {
                                                            sttButton++;
                                                            string visible = itemXml111.Attributes[Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="))].Value;
                                                            AllToolExtension button = new AllToolExtension(sttButton.ToString(), nameDll3, itemExtension.NameTreeView,
                                                                itemExtension.Tooltip, itemExtension.LonAdsescription, itemExtension.Image, aConstraint,
                                                                itemExtension.IsPremium, visible);
                                                            AllToolExtensions.Add(button);
                                                        }
                                                        // ItemRibbonExtension END
                                                    }
                                                    else if (nodeName2 == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QdWxsRG93bk1lbnU=")))
                                                    {
                                                        if (itemXml111.Attributes != null)
                                                        {
                                                            foreach (XmlNode pullDownItemXml in itemXml111.ChildNodes)
                                                            {
                                                                string nodeName = pullDownItemXml.Name;
                                                                string nameDll1 = pullDownItemXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("SWQ="))].Value;
                                                                if (nodeName == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9QdXNoQnV0dG9u")))
                                                                {
                                                                    ItemRibbonExtension itemExtension = AToolAllItems.SelectTool(RibbonMethod.DllName, nameDll1);
                                                                    if (itemExtension != null)
                                                                    {
                                                                        sttButton++;
                                                                        string visible = pullDownItemXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="))].Value;
                                                                        AllToolExtension button = new AllToolExtension(sttButton.ToString(), nameDll1, itemExtension.NameTreeView,
                                                                            itemExtension.Tooltip, itemExtension.LonAdsescription, itemExtension.Image, aConstraint,
                                                                            itemExtension.IsPremium, visible);
                                                                        AllToolExtensions.Add(button);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (nodeName2 == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9TcGxpdEJ1dHRvbg==")))
                                                    {
                                                        if (itemXml111.Attributes != null)
                                                        {
                                                            foreach (XmlNode splitItemXml in itemXml111.ChildNodes)
                                                            {
                                                                string nodeName1 = splitItemXml.Name;
                                                                string nameDll2 = splitItemXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("SWQ="))].Value;
                                                                if (nodeName1 == Text.UTF8.GetString(Convert.FromBase64String("SXRlbV9zcGxpdEJ1dHRvbk1haW4=")))
                                                                {
                                                                    ItemRibbonExtension itemExtension =
                                                                        AToolAllItems.SelectTool(RibbonMethod.DllName, nameDll2);
                                                                    if (itemExtension != null)
                                                                    {
                                                                        sttButton++;
                                                                        string visible = splitItemXml.Attributes[Text.UTF8.GetString(Convert.FromBase64String("VmlzaWJsZQ=="))].Value;
                                                                        AllToolExtension button = new AllToolExtension(sttButton.ToString(), nameDll2, itemExtension.NameTreeView,
                                                                            itemExtension.Tooltip, itemExtension.LonAdsescription, itemExtension.Image, aConstraint,
                                                                            itemExtension.IsPremium, visible);
                                                                        AllToolExtensions.Add(button);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // The property name passed is Base64-encoded and must decode to the collection property's
        // name for bindings to pick up the replaced instance.
        OnPropertyChanged(Text.UTF8.GetString(Convert.FromBase64String("QWxsVG9vbEV4dGVuc2lvbnM=")));
    }

    /// <summary>
    /// Rows are not removed; the filter only hides them, and it applies to whichever collection
    /// instance exists at call time. Any exception while building or refreshing the view is
    /// swallowed.
    /// </summary>
    public void SearchAccount(string textBoxSearch)
    {
        try
        {
            // GetDefaultView returns the view WPF shares for this collection instance, so setting
            // Filter changes what every binding to the collection shows.
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(AllToolExtensions);

            collectionView.Filter = item =>
            {
                AllToolExtension? accountDisplayModel = item as AllToolExtension;

                // An empty or null search shows all rows, including panel rows.
                if (string.IsNullOrEmpty(textBoxSearch))
                {
                    return true;
                }

                // The match is a case-insensitive prefix test on Name. For example, "wa" keeps
                // "Wall Tool", but "tool" does not keep it. Non-AllToolExtension items are hidden
                // while text is present.
                return accountDisplayModel != null && accountDisplayModel.Name.ToLowerInvariant().StartsWith(textBoxSearch.ToLowerInvariant());
            };
            // Refresh re-runs the new predicate over every row.
            collectionView.Refresh();
        }
        catch (System.Exception ex)
        {

        }
    }
}
