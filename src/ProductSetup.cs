/*
 * Holds the state that an installer window binds to, and turns the user's product choices into
 * Windows Installer feature lists. Seven product flags feed GetFeatures, along with an
 * all-products flag that sets or reads them together and an any-product flag. GetFeatures always
 * adds Core and DesignerNET, then each library and designer feature the chosen products need, with
 * no duplicates. StartInstall passes that list as ADDLOCAL; StartRepair also passes every other
 * name in Features as REMOVE, both through the base class's start methods. Other properties carry
 * page, finish and download progress state, and most setters raise change notifications for
 * themselves and for the properties computed from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WixSharp.UI;


namespace Stimulsoft.Reports.Setup
{
    class ProductSetup : GenericSetup
    {
        /// <summary>
        /// The full set of twelve feature names; StartRepair removes whichever of them GetFeatures
        /// did not select. The initializer can use the constants declared further down because they
        /// are const.
        /// </summary>
        private List<string> Features = new List<string>() { FeatureCore, FeatureLibWeb, FeatureLibNet, FeatureLibWpf, FeatureLibJS, FeatureLibPHP, FeatureLibJava, FeatureLibFlex, FeatureDesignerNET, FeatureDesignerWPF, FeatureDesignerJS, FeatureDesignerFlex };

        /// <summary>
        /// Backing fields for the seven product flags. All start false, so until one is set
        /// GetFeatures yields only Core and DesignerNET.
        /// </summary>
        bool installReportsNet = false;
        bool installReportsWeb = false;
        bool installReportsWpf = false;
        bool installReportsJS = false;
        bool installReportsPHP = false;
        bool installReportsJava = false;
        bool installReportsFlex = false;

        /// <summary>
        /// True only when all seven flags are true. Setting it writes each flag through its own
        /// property, so each flag raises its own notifications before the two raised here.
        /// </summary>
        public bool InstallReportsUltimate
        {
            get
            {
                return InstallReportsNet && InstallReportsWeb && InstallReportsWpf && InstallReportsJS && InstallReportsPHP && InstallReportsJava && InstallReportsFlex;
            }
            set
            {
                InstallReportsNet = InstallReportsWeb = InstallReportsWpf = InstallReportsJS = InstallReportsPHP = InstallReportsJava = InstallReportsFlex = value;
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        /// <summary>
        /// Each of the seven product setters raises a notification for itself and for the
        /// all-products and any-product values, because those two are computed from the flags and
        /// store nothing.
        /// </summary>
        public bool InstallReportsNet
        {
            get
            {
                return installReportsNet;
            }
            set
            {
                installReportsNet = value;
                OnPropertyChanged("InstallReportsNet");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        public bool InstallReportsWeb
        {
            get
            {
                return installReportsWeb;
            }
            set
            {
                installReportsWeb = value;
                OnPropertyChanged("InstallReportsWeb");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        public bool InstallReportsWpf
        {
            get
            {
                return installReportsWpf;
            }
            set
            {
                installReportsWpf = value;
                OnPropertyChanged("InstallReportsWpf");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        public bool InstallReportsJS
        {
            get
            {
                return installReportsJS;
            }
            set
            {
                installReportsJS = value;
                OnPropertyChanged("InstallReportsJS");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        public bool InstallReportsPHP
        {
            get
            {
                return installReportsPHP;
            }
            set
            {
                installReportsPHP = value;
                OnPropertyChanged("InstallReportsPHP");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        public bool InstallReportsJava
        {
            get
            {
                return installReportsJava;
            }
            set
            {
                installReportsJava = value;
                OnPropertyChanged("InstallReportsJava");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        public bool InstallReportsFlex
        {
            get
            {
                return installReportsFlex;
            }
            set
            {
                installReportsFlex = value;
                OnPropertyChanged("InstallReportsFlex");
                OnPropertyChanged("InstallReportsUltimate");
                OnPropertyChanged("InstallReportsAny");
            }
        }

        /// <summary>
        /// Read-only and true when at least one flag is set. It has no backing field, so it changes
        /// only through the flag setters, which announce it.
        /// </summary>
        public bool InstallReportsAny
        {
            get
            {
                return InstallReportsFlex || InstallReportsJava || InstallReportsJS || InstallReportsPHP || InstallReportsNet || InstallReportsWpf || InstallReportsWeb || InstallReportsUltimate;
            }
        }

        string installationTitle = "Please select the products";

        public string InstallationTitle
        {
            get
            {
                return installationTitle;
            }
            set
            {
                installationTitle = value;
                OnPropertyChanged("InstallationTitle");
            }
        }

        bool showLicense = false;

        /// <summary>
        /// ShowLicense and ShowInstaller are one stored value seen from both sides, and setting
        /// either one raises notifications for both.
        /// </summary>
        public bool ShowLicense
        {
            get
            {
                return showLicense;
            }

            set
            {
                showLicense = value;
                OnPropertyChanged("ShowLicense");
                OnPropertyChanged("ShowInstaller");
            }
        }

        public bool ShowInstaller
        {
            get
            {
                return !ShowLicense;
            }

            set
            {
                ShowLicense = !value;
                OnPropertyChanged("ShowLicense");
                OnPropertyChanged("ShowInstaller");
            }
        }

        /// <summary>
        /// Inverse view of IsFinished with no field of its own; setting it writes the negated value
        /// through IsFinished.
        /// </summary>
        public bool IsNotFinished
        {
            get
            {
                return !IsFinished;
            } 

            set
            {
                IsFinished = !value;
                OnPropertyChanged("IsFinished");
                OnPropertyChanged("IsNotFinished");
            }
        }

        bool isFinished = false;

        public bool IsFinished
        {
            get
            {
                return isFinished;
            }

            set
            {
                isFinished = value;
                OnPropertyChanged("IsFinished");
                OnPropertyChanged("IsNotFinished");
            }
        }

        /// <summary>
        /// Combines the base's IsRunning with the local download flag. It has no backing field and
        /// is refreshed by the notifications raised in the IsDownloading setter.
        /// </summary>
        public bool IsRunningOrDownloading
        {
            get
            {
                return IsRunning || IsDownloading;
            }
        }

        bool isDownloading = false;

        public bool IsDownloading
        {
            get
            {
                return isDownloading;
            }

            set
            {
                isDownloading = value;
                OnPropertyChanged("IsDownloading");
                OnPropertyChanged("IsRunningOrDownloading");
                OnPropertyChanged("IsNotRunningOrDownloading");
            }
        }

        string downloadActionName;
        public string DownloadActionName
        {
            get
            {
                return downloadActionName;
            }

            set
            {
                downloadActionName = value;
                OnPropertyChanged("DownloadActionName");
            }
        }

        /// <summary>
        /// Total and position are separate longs stored exactly as given, with no check of one
        /// against the other.
        /// </summary>
        long downloadProgressTotal = 0;
        
        public long DownloadProgressTotal
        {
            get
            {
                return downloadProgressTotal;
            }

            set
            {
                downloadProgressTotal = value;
                OnPropertyChanged("DownloadProgressTotal");
            }
        }

        long downloadProgressPosition = 0;

        public long DownloadProgressPosition
        {
            get
            {
                return downloadProgressPosition;
            }

            set
            {
                downloadProgressPosition = value;
                OnPropertyChanged("DownloadProgressPosition");
            }
        }

        /// <summary>
        /// Puts the text "20" in front of the base's ProductVersion, so a version that formats as
        /// 23.1 comes out as 2023.1. The setter discards any assigned value.
        /// </summary>
        public string StimulsoftProductVersion
        {
            get
            {
                return $"20{ProductVersion}";
            }
            
            set { }
        }

        /// <summary>
        /// Selected features go in ADDLOCAL and every other name in Features goes in REMOVE, so the
        /// features of unchecked products are removed. For example, choosing only .NET gives
        /// "CUSTOM_UI=true ADDLOCAL=Core,LibNet,DesignerNET
        /// REMOVE=LibWeb,LibWpf,LibJS,LibPHP,LibJava,LibFlex,DesignerWPF,DesignerJS,DesignerFlex".
        /// </summary>
        public void StartRepair()
        {
            var addFeatures = GetFeatures();
            // Keeps the order of Features. Core and DesignerNET are always in addFeatures, so they
            // never reach REMOVE.
            var removeFeatures = Features.Where(f => !addFeatures.Contains(f)).ToList();

            var addLocalParam = $"ADDLOCAL={string.Join(",", addFeatures)}";
            var removeParam = $"REMOVE={string.Join(",", removeFeatures)}";
            var customParam = $"CUSTOM_UI=true {addLocalParam} {removeParam}";

            base.StartRepair(customParam);
        }

        /// <summary>
        /// Unlike repair, install passes only the ADDLOCAL list and no REMOVE list.
        /// </summary>
        public void StartInstall()
        {
            var addFeatures = GetFeatures();

            var addLocalParam = $"ADDLOCAL={string.Join(",", addFeatures)}";
            var customParam = $"CUSTOM_UI=true {addLocalParam}";

            base.StartInstall(customParam);
        }

        #region Features

        /// <summary>
        /// These names go into ADDLOCAL and REMOVE as they are, so they have to match the feature
        /// ids in the MSI package.
        /// </summary>
        const string FeatureCore = "Core";

        const string FeatureLibWeb = "LibWeb";
        const string FeatureLibNet = "LibNet";
        const string FeatureLibWpf = "LibWpf";
        const string FeatureLibJS = "LibJS";
        const string FeatureLibPHP = "LibPHP";
        const string FeatureLibJava = "LibJava";
        const string FeatureLibFlex = "LibFlex";

        const string FeatureDesignerNET = "DesignerNET";
        const string FeatureDesignerWPF = "DesignerWPF";
        const string FeatureDesignerJS = "DesignerJS";
        const string FeatureDesignerFlex = "DesignerFlex";

        /// <summary>
        /// Builds the list from the flags in a fixed order: Core first, then each product in the
        /// order Web, Net, Wpf, JS, PHP, Java, Flex, adding a name only if it is absent. For
        /// example, choosing Web and PHP gives Core, LibWeb, DesignerNET, LibPHP, DesignerJS,
        /// DesignerFlex. Every product branch and the fallback add DesignerNET, so it is always
        /// present.
        /// </summary>
        internal List<string> GetFeatures()
        {
            var addFeatures = new List<string>();
            // Records whether any product branch ran, and is used only to decide the DesignerNET
            // fallback at the end.
            bool anyOneActive = false;

            #region Common

            // Core goes in first and without condition, so the result is never empty.
            addFeatures.Add(FeatureCore);

            #endregion

            #region ASP.NET

            if (InstallReportsWeb)
            {
                // The Contains checks keep the list free of duplicates, since products share
                // designers: DesignerNET is added by every branch, DesignerJS by JS, PHP and Java,
                // and DesignerFlex by PHP, Java and Flex.
                if (!addFeatures.Contains(FeatureLibWeb))
                    addFeatures.Add(FeatureLibWeb);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);

                anyOneActive = true;
            }
            #endregion

            #region .NET
            if (InstallReportsNet)
            {
                if (!addFeatures.Contains(FeatureLibNet))
                    addFeatures.Add(FeatureLibNet);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);

                anyOneActive = true;
            }
            #endregion

            #region .NET WPF

            // WPF is the only product that adds DesignerWPF.
            if (InstallReportsWpf)
            {
                if (!addFeatures.Contains(FeatureLibWpf))
                    addFeatures.Add(FeatureLibWpf);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);
                if (!addFeatures.Contains(FeatureDesignerWPF))
                    addFeatures.Add(FeatureDesignerWPF);

                anyOneActive = true;
            }
            #endregion

            #region JavaScript

            if (InstallReportsJS)
            {
                if (!addFeatures.Contains(FeatureLibJS))
                    addFeatures.Add(FeatureLibJS);
                if (!addFeatures.Contains(FeatureDesignerJS))
                    addFeatures.Add(FeatureDesignerJS);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);

                anyOneActive = true;
            }
            #endregion

            #region PHP
            if (InstallReportsPHP)
            {
                if (!addFeatures.Contains(FeatureLibPHP))
                    addFeatures.Add(FeatureLibPHP);
                if (!addFeatures.Contains(FeatureDesignerJS))
                    addFeatures.Add(FeatureDesignerJS);
                if (!addFeatures.Contains(FeatureDesignerFlex))
                    addFeatures.Add(FeatureDesignerFlex);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);

                anyOneActive = true;
            }
            #endregion

            #region Java
            if (InstallReportsJava)
            {
                if (!addFeatures.Contains(FeatureLibJava))
                    addFeatures.Add(FeatureLibJava);
                if (!addFeatures.Contains(FeatureDesignerJS))
                    addFeatures.Add(FeatureDesignerJS);
                if (!addFeatures.Contains(FeatureDesignerFlex))
                    addFeatures.Add(FeatureDesignerFlex);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);

                anyOneActive = true;
            }
            #endregion

            #region FLASH

            if (InstallReportsFlex)
            {
                if (!addFeatures.Contains(FeatureLibFlex))
                    addFeatures.Add(FeatureLibFlex);
                if (!addFeatures.Contains(FeatureDesignerFlex))
                    addFeatures.Add(FeatureDesignerFlex);
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);

                anyOneActive = true;
            }
            #endregion


            // With no product chosen, the result is just Core and DesignerNET.
            if (!anyOneActive)
            {
                if (!addFeatures.Contains(FeatureDesignerNET))
                    addFeatures.Add(FeatureDesignerNET);
            }

            return addFeatures;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the package path and logging switch to the base. All feature and page state
        /// starts from the field defaults above.
        /// </summary>
        public ProductSetup(string msiFile, bool enableLoging = true) : base(msiFile, enableLoging)
        {


        }

        #endregion
    }
}
