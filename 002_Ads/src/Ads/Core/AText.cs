namespace Ads
{
    /// <summary>
    /// Constant texts of the business theme (ChangeColorTheme, SettingBusiness, BusinessCustomLib,
    /// LogoChangeLib, CompressLib, IconColorLib, HttpBusinessLib) and of the language table.
    /// </summary>
    public static class AText
    {
        /// <summary>Folder of the language tables (Resources\Languages).</summary>
        public const string c057 = "Languages";
        /// <summary>Language file that holds the tool's name; left out of a business copy.</summary>
        public const string c058 = "ToolName.xml";
        /// <summary>Language tables.</summary>
        public const string c059 = "*.xml";
        /// <summary>The tool's name in the texts, replaced by the company's name.</summary>
        public const string c060 = "ATool";
        /// <summary>Element of a language table that holds one text.</summary>
        public const string c061 = "Text";
        /// <summary>Business folder in Resources.</summary>
        public const string c062 = "Business";

        // Brush keys that take the theme colour.
        public const string c063 = "PrimaryHueLightBrush";
        public const string c064 = "PrimaryHueMidBrush";
        public const string c065 = "PrimaryHueDarkBrush";
        public const string c066 = "SecondaryHueLightBrush";
        public const string c067 = "SecondaryHueMidBrush";
        public const string c068 = "SecondaryHueDarkBrush";
        public const string c069 = "SecondaryAccentBrush";

        // The theme folder the business window fills (Business\Server: Languages and, in c072, the recoloured icons and
        // the logos) and its zip, uploaded as Server.zip and unpacked by LoadTheme as Server\ and Languages\.
        public const string c070 = "Server";
        public const string c071 = "Server.zip";
        public const string c072 = "Server";

        // Logo files: 16x16, 32x32 and 200x200 at 96 dpi, panel logo, about logo.
        public const string c073 = "ATool16px.png";
        public const string c074 = "ATool32px.png";
        public const string c075 = "ATool200px.png";
        public const string c076 = "AToolPanel.png";
        public const string c077 = "AToolAbout.png";

        public const string c078 = "Không đổi được logo: ";
        public const string c079 = "Lỗi";

        /// <summary>Default theme colour.</summary>
        public const string c170 = "#1E88E5";
        /// <summary>A hex colour, "#" optional.</summary>
        public const string c171 = "^#?[0-9A-Fa-f]{6}$";
        public const string c172 = "Không tìm thấy thư mục ảnh!";

        // Form fields of the business-theme requests.
        public const string c176 = "id=";
        public const string c177 = "&companyName=";
        public const string c178 = "&color=";
        public const string c179 = "&codeUpdate=";
        public const string c180 = "&active=";

        /// <summary>The icons that are toned.</summary>
        public const string c181 = "*.png";
        public const string c182 = "Không đổi được màu ảnh ";
        public const string c186 = ": ";

        // Images copied as they are when the icons are toned.
        public const string c188 = "ADS_Image.PNG";
        public const string c191 = "ADS_Image_ON.PNG";
        public const string c193 = "ava.png";

        // Gradient colours of the default theme.
        public const string c203 = "#1E88E5";
        public const string c204 = "#0D47A1";
    }
}
