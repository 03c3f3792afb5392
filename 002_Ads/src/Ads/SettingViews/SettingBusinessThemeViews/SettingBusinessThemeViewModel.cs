/*
 * Backs the business theme settings window. The constructor fetches the server theme for the
 * business ID and reads the local settings file to choose the mode. Every assignment in this class
 * sets IsSolvoRo and IsCustom as an opposite pair. Setting ColorHex derives ForegroundColor and
 * ColorRgb. SaveToServerAndLocalSetting either sends the server's existing theme back, or
 * validates the user's name, colour and logos, builds a themed resource folder, uploads it and
 * updates the server. Both paths end by writing the settings file that LoadTheme.CheckCustomTheme
 * reads.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Media;
using UserControl = System.Windows.Controls.UserControl;

namespace Ads.SettingViews.SettingBusinessThemeViews;
public class SettingBusinessThemeViewModel : ViewModelBase
{
    private bool _isCustom = false;
    private bool _isSolvoro = false;
    private string _toolName;
    private string _colorHex;
    private string _colorRgb;
    private string _foregroundColor;
    private string _logo1;
    private string _logo2;
    private string _logo3;
    /// <summary>
    /// Path of the local settings file. LoadTheme reads and rewrites the same file, so both classes
    /// depend on one SettingToSaveTheme format.
    /// </summary>
    internal static string SettingBusinessThemeLink { get; set; } = Path.Combine(BusinessCustomLib
        ._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("c2V0dGluZy5qc29u")));

    
    /// <summary>
    /// Like the other bound properties here, the setter raises PropertyChanged on every assignment,
    /// even when the value is unchanged.
    /// </summary>
    public bool IsSolvoRo
    {
        get => _isSolvoro;
        set
        {
            _isSolvoro = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNNeUNvbXBhbnk=")));
        }
    }
    public bool IsCustom
    {
        get => _isCustom;
        set
        {
            _isCustom = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNDdXN0b20=")));
        }
    }
    public string ToolName
    {
        get => _toolName;
        set
        {
            _toolName = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VG9vbE5hbWU=")));
        }
    }

    /// <summary>
    /// Setting ColorHex recomputes ForegroundColor and ColorRgb before its own notification, so
    /// bindings see those two change first.
    /// </summary>
    public string ColorHex
    {
        get => _colorHex;
        set
        {
            _colorHex = value;
            Source_InstanceElement_Color_Checked();
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q29sb3JIZXg=")));
        }
    }

    public string ColorRgb
    {
        get => _colorRgb;
        set
        {
            _colorRgb = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q29sb3JSZ2I=")));
        }
    }

    public string ForegroundColor
    {
        get => _foregroundColor;
        set
        {
            _foregroundColor = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Rm9yZWdyb3VuZENvbG9y")));
        }                
    }
    
    // Thông tin từ server
    private BusinessInfoExtension BusinessInfo { get; }
    // Thông tin setting
    private SettingToSaveTheme Setting { get; set; }
    // Thông tin từ InfoFromServer
    public BusinessThemeExtension InfoFromServer { get; set; }
    public System.Windows.Window AToolAccountWindow { get; set; }

    public string Logo1
    {
        get => _logo1;
        set
        {
            _logo1 = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TG9nbzE=")));
        }
    }
    public string Logo2
    {
        get => _logo2;
        set
        {
            _logo2 = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TG9nbzI=")));
        }
    }
    public string Logo3
    {
        get => _logo3;
        set
        {
            _logo3 = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TG9nbzM=")));
        }
    }
    /// <summary>
    /// Localized captions are looked up by decoded keys when the view model is built, and some have
    /// decoded text appended. Property initializers run before the constructor body, so these are
    /// ready before LoadFromSettingAndViewModel runs.
    /// </summary>
    public string BusinessToolName5 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTU=")));
        public string BusinessToolName6 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTY=")))
	                                                + Encoding.UTF8.GetString(Convert.FromBase64String("Cg0K"));
        public string BusinessToolName7 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTc=")));
        public string BusinessToolName8 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTg=")));
        public string BusinessToolName9 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTk=")));
        public string BusinessToolName10 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTEw")));
        public string BusinessToolName11 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTExDQo=")));
        public string BusinessToolName12 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTEyDQol")));
        public string BusinessToolName13 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTEz")));
        public string BusinessToolName14 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTE0")));
        public string BusinessToolName15 { get; set; } = SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTE1")));
    /// <summary>
    /// Supplies ResourcesFolder, the source of the language and image files used by the custom save
    /// path.
    /// </summary>
    public AConstraint AConstraint { get; } = new AConstraint();
    /// <summary>
    /// Starts in the IsSolvoRo mode, then calls LoadFromSettingAndViewModel. That method calls
    /// HttpBusinessLib.CheckBusinessThemeExtension synchronously, so construction waits for it.
    /// </summary>
    public SettingBusinessThemeViewModel(BusinessInfoExtension viewModelBusinessInfo, System.Windows.Window solvoRoAccountWindow)
    {
        IsSolvoRo = true;
        IsCustom = false;
        this.AToolAccountWindow = solvoRoAccountWindow;
        BusinessInfo = viewModelBusinessInfo;
        LoadFromSettingAndViewModel();
    }

    /// <summary>
    /// Chooses a foreground by the integer average of R, G and B. #F0F0F0 averages 240, which is
    /// above 210, so it takes the first branch. #336699 averages (51+102+153)/3 = 102 and takes the
    /// second. Because of integer division, (211+211+210)/3 = 210 also takes the second branch.
    /// ColorRgb is then built from a decoded prefix and the three components joined by a decoded
    /// separator.
    /// </summary>
    internal void Source_InstanceElement_Color_Checked()
    {
        try
        {
            var drawingColor = System.Drawing.ColorTranslator.FromHtml(ColorHex);
            byte newColorR = drawingColor.R;
            byte newColorG = drawingColor.G;
            byte newColorB = drawingColor.B;

            if ((newColorR + newColorG + newColorB) / 3 > 210)
            {
                this.ForegroundColor = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            }
            else
            {
                this.ForegroundColor = Encoding.UTF8.GetString(Convert.FromBase64String("I0ZGRkZGRg=="));
            }
            this.ColorRgb = Encoding.UTF8.GetString(Convert.FromBase64String("UiA=")) + newColorR + Encoding.UTF8.GetString(Convert.FromBase64String("LQ==")) + newColorG + Encoding.UTF8.GetString(Convert.FromBase64String("LQ==")) + newColorB;
        }
        catch
        {
            // FromHtml throws for text it cannot parse. In that case the fallback foreground is
            // set and ColorRgb keeps its previous value.
            this.ForegroundColor = Encoding.UTF8.GetString(Convert.FromBase64String("I0ZGRkZGRg=="));
        }
    }

    /// <summary>
    /// Load thông tin từ InfoFromServer xuống
    /// </summary>
    internal void LoadFromSettingAndViewModel()
    {
        // Custom mode is chosen only when the server returned info, the settings file exists, it
        // was read as non-null, and its ActiveCustomTheme is true. Every other case sets
        // IsSolvoRo. ToolName and ColorHex are filled from the server only when info came back;
        // otherwise they keep their previous values.
        InfoFromServer = HttpBusinessLib.CheckBusinessThemeExtension(BusinessInfo.ID);
       
        var repository = new SettingRepository<SettingToSaveTheme>();
        Setting = repository.GetSetting(SettingBusinessThemeLink);

        if (InfoFromServer == null)
        {
            IsSolvoRo = true;
            IsCustom = false;
        }
        else
        {
            ToolName = InfoFromServer.CompanyName;
            ColorHex = InfoFromServer.Color;
            // Kiểm tra đường dẫn setting đã tồn tại hay chưa nếu chưa tồn tại thì SolvoRo tương đương app đang ở Chủ đề iTOOL
            if (!File.Exists(SettingBusinessThemeLink) || Setting == null)
            {
                IsSolvoRo = true;
                IsCustom = false;
            }
            // có tồn tại thì kiểm tra nếu setting là custom thì để ở chế độ custom
            else if(Setting.ActiveCustomTheme)
            {
                IsSolvoRo = false;
                IsCustom = true;
            }
            else //isToolSetting là false
            {
                IsSolvoRo = true;
                IsCustom = false;
            }
        }
    }
    
    /// <summary>
    /// async void, so callers cannot await it. The try also covers the awaited upload, so any
    /// exception is shown in a message box instead of escaping. The window is disabled for the
    /// whole run and re-enabled in finally, including after each early return. Only a full success
    /// shows the confirmation and closes the window. A failed upload or server update returns
    /// without a further message here.
    /// </summary>
    internal async void SaveToServerAndLocalSetting(SettingBusinessThemeWindow window)
    {
        try
        {
            window.IsEnabled = false;
            
            // When server info was loaded, its own name, colour and CodeUpdate are sent back with
            // the current IsCustom. The local setting then takes InfoFromServer.CodeUpdate; the
            // "Update" argument is not used in this mode.
            if (IsSolvoRo)
            {
                // Cập nhật iTOOL từ server
                if (InfoFromServer != null && HttpBusinessLib.boolGetInfoFromSever)
                {
                    HttpBusinessLib.UpdateNewCompanyUi(BusinessInfo.ID, InfoFromServer.CompanyName, InfoFromServer.Color, InfoFromServer.CodeUpdate, IsCustom);
                }

                SaveNewSettingTheme("Update");
            }
            else
            {
                // Tùy chỉnh từ setting
                if (string.IsNullOrEmpty(this.ToolName))
                {
                    // Validation runs in order: name, hex colour, then each of the three logos,
                    // which must name an existing file. The first failure shows its localized
                    // warning and stops the save.
                    MessageBox.Show(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZQ=="))),
                        // Cần nhập tên ứng dụng
                        SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("bXN0"))),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                if (!IconColorLib.IsHexColor(ColorHex))
                {
                    MessageBox.Show(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTE="))),
                        // Mã màu phải là hệ 16
                        SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("bXN0"))),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                if (string.IsNullOrEmpty(Logo1) || !File.Exists(Logo1))
                {
                    MessageBox.Show(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTI="))),
                        // Cần chọn Logo đại diện cho cửa sổ SolvoRoAccount.
                        SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("bXN0"))),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                if (string.IsNullOrEmpty(Logo2) || !File.Exists(Logo2))
                {
                    MessageBox.Show(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTM="))),
                        // Cần chọn Logo Biểu Tượng doanh nghiệp.
                        SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("bXN0"))),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                if (string.IsNullOrEmpty(Logo3) || !File.Exists(Logo3))
                {
                    MessageBox.Show(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QnVzaW5lc3NUb29sTmFtZTQ="))),
                        // Cần chọn Logo Biểu Tượng doanh nghiệp sau khi kích hoạt.
                        SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("bXN0"))),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                
                // Xóa folder Server cũ nếu tồn tại
                if (Directory.Exists(Path.Combine(BusinessCustomLib._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy")))))
                {
                    // The decoded subfolder under the business path is removed and then recreated
                    // with its nested decoded subfolder, so files from a previous custom save do
                    // not mix with this one.
                    DirUtils.DeleteDirectory(Path.Combine(BusinessCustomLib._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy"))));
                }

                // Tạo folder Server mới rồi tạo folder Languages trong đó
                DirUtils.CreateDirectory(Path.Combine(BusinessCustomLib._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy")), Encoding.UTF8.GetString(Convert.FromBase64String("TGFuZ3VhZ2Vz"))));
                
                // Builds the custom theme in that folder: the language files with ToolName
                // substituted, then the resource images recoloured to ColorHex, then the three
                // logos applied.
                BusinessCustomLib.CopyAndReplaceToolName(
                    Path.Combine(AConstraint.ResourcesFolder, Encoding.UTF8.GetString(Convert.FromBase64String("TGFuZ3VhZ2Vz"))),
                    Path.Combine(BusinessCustomLib._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy"))),
                    ToolName);
                // Thay đổi icon color
                IconColorLib.ApplyFullHexToneToFolder(Path.Combine(AConstraint.ResourcesFolder,Encoding.UTF8.GetString(Convert.FromBase64String("SW1hZ2U="))),
                    Path.Combine(BusinessCustomLib._consBusinessPath, Encoding.UTF8.GetString(Convert.FromBase64String("U2VydmVy")), Encoding.UTF8.GetString(Convert.FromBase64String("SW1hZ2U="))), ColorHex);
                // Thay đổi logo
                LogoChangeLib.ChangeManyLogo(Logo1, Logo2, Logo3);
                
                // Compress ảnh và di chuyển file đến thư mục zip.
                // Đóng gói thành file zip gửi lên server.
	            var desktopWebpPath = CompressLib.CompressBusinessFolderInResources();

                // Đóng gói OK rồi thì lần lượt upto FTP, báo thất bại thì thông cho Admin
                if (!File.Exists(desktopWebpPath))
                {
                    MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("TOG7l2kgdOG6oW8gSWNvbiE=")));
                    return;
                }
                
                // The archive is uploaded under the business ID. It is deleted only after a
                // successful upload, so after a failed upload it stays on disk.
                var uploadOk = await UploadServer.UploadFolder(desktopWebpPath, BusinessInfo.ID);

                if (!uploadOk)
                {
                    return;
                }
                
                if (File.Exists(desktopWebpPath))
                {
                    File.Delete(desktopWebpPath);
                }
                
                // Upload đến FTP thành công rồi, lưu Setting xuống và cập nhật info lên server lần cuối
                bool isServerOk = false;
                // A new GUID string takes the place of the CodeUpdate that the other mode sends,
                // so each custom save gives the server a fresh value.
                var logo1Random = Guid.NewGuid().ToString();

                // UpdateBusinessThemeExtension is used only when no server info was loaded and the
                // library flag is false. Any other combination updates through UpdateNewCompanyUi.
                if (InfoFromServer == null && !HttpBusinessLib.boolGetInfoFromSever)
                {
                    isServerOk = HttpBusinessLib.UpdateBusinessThemeExtension(BusinessInfo.ID, ToolName, ColorHex, logo1Random, IsCustom);
                }
                else
                {
                    isServerOk = HttpBusinessLib.UpdateNewCompanyUi(BusinessInfo.ID, ToolName, ColorHex, logo1Random, IsCustom);
                }
                
                if (isServerOk)
                {
                    // Called with the default codeUpdate, so the local setting records the literal
                    // "Update" rather than the GUID sent to the server.
                    SaveNewSettingTheme();
                }
                else
                {
                    return;
                }
                logo1Random = null;
	            desktopWebpPath = null;
            }

            MessageBox.Show(
                SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("U2F2ZUJ1c2luZXNzMQ=="))),
                SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("bXN0"))),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            window.Close();
        }
        catch(Exception s)
        {
	        MessageBox.Show($"{s}");
        }
        finally
        {
            window.IsEnabled = true;
        }
    }

    /// <summary>
    /// activeLicense is true only when BusinessInfo.Status matches the second localized decoded
    /// key. A match with the first key, or any other status, leaves it false. In the IsSolvoRo mode
    /// the server's CodeUpdate is stored, or a default-constructed setting when no server info is
    /// loaded. In custom mode codeUpdate is stored, with true instead of false as the first
    /// constructor argument.
    /// </summary>
    internal void SaveNewSettingTheme(string codeUpdate = "Update")
    {
        var repository = new SettingRepository<SettingToSaveTheme>();

        bool activeLicense = false;
        if (BusinessInfo.Status.Equals(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QkJCMA==")))))
        {
            activeLicense = false;
        }
        else if(BusinessInfo.Status.Equals(SolvoRoLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("QkJCMQ==")))))
        {
            activeLicense = true;
        }
        
        if (IsSolvoRo)
        {
            var settingToSave = new SettingToSaveTheme();

            if (InfoFromServer != null)
            {
                settingToSave = new SettingToSaveTheme(
                    false,
                    BusinessInfo.ID,
                    activeLicense,
                    ToolName,
                    ColorHex,
                    InfoFromServer.CodeUpdate);
            }
           
            repository.SaveSetting(settingToSave, SettingBusinessThemeLink);
        }
        else
        {
            var settingToSave = new SettingToSaveTheme(
                true,
                BusinessInfo.ID,
                activeLicense,
                ToolName,
                ColorHex,
                codeUpdate);
            
            repository.SaveSetting(settingToSave, SettingBusinessThemeLink);
        }
    }
}
