/*
 * Holds process-wide static state and constants: the global configuration and trace source, trace
 * event ids, device identification strings, network variable indices and language keys. The two
 * DeviceInfo methods read LonMark objects by position from an LNS interface and pair each with a
 * fixed label. They hand back the collection only when every position resolves. The
 * GetOpdParameterName overloads and GetStandardExceptionString turn language keys into text
 * through GlobalConfiguration, so it must be assigned before they can return translated text.
 * Until then they fall back to the key or an empty string.
 */
using System;

namespace bravoRix
{
    /// <summary>
    /// Every member is static, so the values here are shared by all callers in the application
    /// domain.
    /// </summary>
    public static class Declarations
    {
        /////////////////////////////////////////////////////////
        //Global vars /////////////////////////////////

        public static Configuration GlobalConfiguration
        {
            get { return globalConfiguration; }
            set { globalConfiguration = value; }
        }

        /// <summary>
        /// The getter never returns null. On the first read with nothing assigned, it creates a
        /// source named NoGlobalTraceSource and keeps it for later reads. Assigning null clears it,
        /// so the next read creates a fresh one.
        /// </summary>
        public static System.Diagnostics.TraceSource GlobalTraceSource
        {
            get
            {
                if (globalTraceSource == null)
                {
                    globalTraceSource = new System.Diagnostics.TraceSource("NoGlobalTraceSource");
                }
                return globalTraceSource;
            }
            set
            {
                globalTraceSource = value; ;
            }
        }

        /// <summary>
        /// This stays null until a caller assigns GlobalConfiguration; the language lookups below
        /// check for that and fall back to the key.
        /// </summary>
        static Configuration globalConfiguration = null;

        
        /// <summary>
        /// The lookup methods below read this field directly, which bypasses the lazy creation in
        /// the getter. If no source was assigned and the getter never ran, their error traces are
        /// skipped.
        /// </summary>
        static System.Diagnostics.TraceSource globalTraceSource = null;



        /////////////////////////////////////////////////////////
        //Trace ids /////////////////////////////////
        public const int PlugInServerTraceId = 1;
        public const int PlugInObjectTraceId = 2;
        /// <summary>
        /// StartWindowTraceId and PlugInFormTraceId both equal 3, so events traced under either
        /// carry the same id.
        /// </summary>
        public const int StartWindowTraceId = 3;
        public const int PlugInFormTraceId = 3;
        public const int PlugInFactoryTraceId = 4;
        public const int ConfigurationTraceId = 10;
        public const int KeyedCollectionTraceId = 11;
        public const int LnsConfigPropertyTraceId = 12;
        public const int CfgLanguageStringsTraceId = 13;
        /// <summary>
        /// This is the id used by the error traces of the language lookup methods in this class.
        /// </summary>
        public const int DeclarationsTraceId = 20;
        public const int DevicePlugInWindowTraceId = 30;
        public const int DeviceSettingsTraceId = 31;
        public const int GeneralSettingsTraceId = 32;
        public const int DeviceDiagnosticTraceId = 33;
        public const int OccupancySensorTraceId = 50;
        public const int LightSensorTraceId = 51;
        public const int OccupancyControllerTraceId = 52;
        public const int ConstantLightControllerTraceId = 53;
        public const int RemoteControlTraceId = 54;
        public const int ScenePanelTraceId = 55;
        public const int SceneControllerTraceId = 56;

        /// <summary>
        /// Trace ids under the names some files use; the numbers are the ones above.
        /// </summary>
        public enum TraceEventId
        {
            /// <summary>
            /// This evaluates to 12, the same id as LnsConfigPropertyTraceId.
            /// </summary>
            ConfigStorageApp_MessageInformation = LnsConfigPropertyTraceId
        }


        /////////////////////////////////////////////////////////
        //others /////////////////////////////////
        public static string ExtensionLanguageFiles = "lf";
        public static string RootName = "bravoRix.PresenceDetector";

        public static string RootGUID = "7F22BDB0-FC27-4EDD-B015-A2168A113366";

        /// <summary>
        /// These are compile-time constants, unlike the static strings above. Other assemblies that
        /// read them keep the value they were built with until they are rebuilt.
        /// </summary>
        public const string PluginInfoNameRegistryKey = "bravoRixPresenceDetectorPlugIn";
        public const string PluginInfoDescription = "bravoRix Presence Detector Plug-In";
        public const string PluginInfoLcaVersion = "3.20";
        public const string PluginInfoManufacturerName = "bravoRix";
        public const string PluginInfoName = "bravoRix Presence Detector Plug-In";
        public const string PluginInfoVersion = "1.03";


        /// <summary>
        /// MinLcaMajorVersion and MinLcaMinorVersion hold the same 3 and 20 that
        /// PluginInfoLcaVersion holds as text. They are mutable statics, so keep all three in step
        /// when changing one.
        /// </summary>
        public static int MinLcaMajorVersion = 3;
        public static int MinLcaMinorVersion = 20;

        public const string ProgramIdPlanoCentroLon = "8000EF1E00060400";
        public const string NamePlanoCentroLon = "PlanoCentro PCLON";
        public const string NamePluginCommandPlanoCentroLon = "bravoRix PlanoCentro PCLON Plug-In, Configure";
        public const string DescriptionPluginCommandPlanoCentroLon = "bravoRix PlanoCentro PCLON Plug-In, Configure";

        public const string ProgramIdPresenceLight180 = "8000EF1E00060410";
        public const string NamePresenceLight180 = "PresenceLight 180 PLLON";
        public const string NamePluginCommandPresenceLight180 = "bravoRix PresenceLight 180 PLLON Plug-In, Configure";
        public const string DescriptionPluginCommandPresenceLight180 = "bravoRix PresenceLight 180 PLLON Plug-In, Configure";

        public const string ProgramIdPresenceLight360 = "8000EF1E00060420";
        public const string NamePresenceLight360 = "PresenceLight 360 PLLON";
        public const string NamePluginCommandPresenceLight360 = "bravoRix PresenceLight 360 PLLON Plug-In, Configure";
        public const string DescriptionPluginCommandPresenceLight360 = "bravoRix PresenceLight 360 PLLON Plug-In, Configure";

        public const string ProgramIdPlanoSpot360 = "8000EF1E00060430";
        public const string NamePlanoSpot360 = "PlanoSpot 360 PSLON";
        public const string NamePluginCommandPlanoSpot360 = "bravoRix PlanoSpot 360 PSLON Plug-In, Configure";
        public const string DescriptionPluginCommandPlanoSpot360 = "bravoRix PlanoSpot 360 PSLON Plug-In, Configure";

        /// <summary>
        /// These are the labels the DeviceInfo methods give to LonMarkObjectInfo entries. The
        /// window, mid and inner light sensor labels are used only by DeviceInfoPclonAndPslon, and
        /// LightSensorPresenceLight only by DeviceInfoPresentLight180And360.
        /// </summary>
        public const string OccupancySensor = "Occupancy Sensor (1060)";
        public const string LightSensorPresenceLight = "Light Sensor (1010)";
        public const string LightSensorWindow = "LightSensor Window (1010)";
        public const string LightSensorMid = "LightSensor Mid (1010)";
        public const string LightSensorInner = "LightSensor Inner (1010)";
        public const string OccupancyController1 = "Occupancy Controller 1 (3071)";
        public const string OccupancyController2 = "Occupancy Controller 2 (3071)";
        public const string OccupancyController3 = "Occupancy Controller 3 (3071)";
        public const string ConstantLightController1 = "Constant Light Controller 1 (3050)";
        public const string ConstantLightController2 = "Constant Light Controller 2 (3050)";
        public const string RemoteControl1 = "Remote Control 1 (3200)";
        public const string RemoteControl2 = "Remote Control 2 (3200)";
        public const string ScenePanel = "Scene Panel (3250)";
        public const string SceneController = "Scene Controller (3251)";

        public const string DocumentationKeyPCLON = "Documentation.PCLON.PDF.Key";
        public const string DocumentationKeyPSLON = "Documentation.PSLON.PDF.Key";
        public const string DocumentationKeyPLLON = "Documentation.PLLON.PDF.Key";

        /// <summary>
        /// These keys use the same dotted form as the OPD parameter name keys below.
        /// </summary>
        public const string InvalidStringKey = "comboBoxItem.Content.Invalid";
        public const string NoDeviceAvailableStringKey = "compareValuesDialog.NoValueAvailable.Text";

        /// <summary>
        /// Reads positions 1 to 13 of the interface's LonMark object collection in a fixed order,
        /// labels each one and returns all thirteen entries. The return value is true when any
        /// position is null or its lookup throws; the out collection then stays null and the
        /// entries gathered so far are dropped. False means the out collection is complete.
        /// Position 0 is never read, and an exception from reading lnsInterface.LonMarkObjects
        /// itself is not caught.
        /// </summary>
        public static bool DeviceInfoPclonAndPslon(ref Echelon.LNS.Interop.LcaInterface lnsInterface, 
                                                   out LonMarkObjectInfoCollection lonMarkObjectInfoCollection)
        {
            // This is set first so that every early return leaves the caller with null.
            lonMarkObjectInfoCollection = null;

            // Entries collect in this local and reach the caller only at the very end.
            LonMarkObjectInfoCollection lonMarkObjectInfoCollectionLocal = new LonMarkObjectInfoCollection();

            Echelon.LNS.Interop.LcaLonMarkObjects lcaLonMarkObjects = (Echelon.LNS.Interop.LcaLonMarkObjects)lnsInterface.LonMarkObjects;
            Echelon.LNS.Interop.LcaLonMarkObject lcaLonMarkObject = null;

            // Position 1 is labelled as the window light sensor, 2 as mid and 3 as inner. Position
            // 4 is the occupancy sensor, 5 to 7 the three occupancy controllers, 8 the scene panel
            // and 9 the scene controller. Positions 10 and 11 are the remote controls, and 12 and
            // 13 the constant light controllers.
            LonMarkObjectInfo lonMarkObjectInfo = new LonMarkObjectInfo(LightSensorWindow);
            try
            {
                // Any exception from ItemByIndex is swallowed and treated like a null result, so
                // both end the scan the same way.
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(1);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                // If position 1 fails, the caller gets true and null without positions 2 to 13
                // being tried.
                return true;
            }
            lcaLonMarkObject = null;

            lonMarkObjectInfo = new LonMarkObjectInfo(LightSensorMid);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(2);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(LightSensorInner);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(3);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }

            lcaLonMarkObject = null;
            // The occupancy sensor sits at position 4 here but at 2 in
            // DeviceInfoPresentLight180And360, so positions are specific to each method.
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancySensor);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(4);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            // Positions 5, 6 and 7 hold occupancy controllers 1, 2 and 3 in that order.
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancyController1);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(5);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancyController2);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(6);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancyController3);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(7);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }

            lcaLonMarkObject = null;
            // The scene panel and scene controller are read before the remote controls and
            // constant light controllers. The collection's order therefore follows the positions,
            // not the order in which the label constants are declared.
            lonMarkObjectInfo = new LonMarkObjectInfo(ScenePanel);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(8);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(SceneController);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(9);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(RemoteControl1);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(10);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(RemoteControl2);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(11);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(ConstantLightController1);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(12);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            // This is the last position, 13. Getting past this block means all thirteen lookups
            // succeeded.
            lonMarkObjectInfo = new LonMarkObjectInfo(ConstantLightController2);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(13);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }

            // Only here does the caller receive the collection, and false marks this success case.
            lonMarkObjectInfoCollection = lonMarkObjectInfoCollectionLocal;
            return false;
        }

        /// <summary>
        /// Performs the same scan as DeviceInfoPclonAndPslon over positions 1 to 11, with one light
        /// sensor instead of three. The occupancy sensor is at position 2, the occupancy
        /// controllers at 3 to 5, the scene panel at 6 and the scene controller at 7. The remote
        /// controls are at 8 and 9, and the constant light controllers at 10 and 11. The method
        /// returns true with a null out collection at the first position that is null or throws,
        /// and false with all eleven entries otherwise.
        /// </summary>
        public static bool DeviceInfoPresentLight180And360(ref Echelon.LNS.Interop.LcaInterface lnsInterface, 
                                                             out LonMarkObjectInfoCollection lonMarkObjectInfoCollection)
        {
            lonMarkObjectInfoCollection = null;

            LonMarkObjectInfoCollection lonMarkObjectInfoCollectionLocal = new LonMarkObjectInfoCollection();

            Echelon.LNS.Interop.LcaLonMarkObjects lcaLonMarkObjects = (Echelon.LNS.Interop.LcaLonMarkObjects)lnsInterface.LonMarkObjects;
            Echelon.LNS.Interop.LcaLonMarkObject lcaLonMarkObject = null;

            LonMarkObjectInfo lonMarkObjectInfo = new LonMarkObjectInfo(LightSensorPresenceLight);
            try
            {
                // Position 1 is the single light sensor.
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(1);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                // A failure at any position drops the entries gathered so far, because the local
                // collection is never handed out.
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancySensor);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(2);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancyController1);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(3);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancyController2);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(4);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(OccupancyController3);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(5);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(ScenePanel);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(6);
            }
            catch { lcaLonMarkObject = null; }
            
            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(SceneController);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(7);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(RemoteControl1);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(8);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(RemoteControl2);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(9);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(ConstantLightController1);
            try
            {
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(10);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }
            lcaLonMarkObject = null;
            lonMarkObjectInfo = new LonMarkObjectInfo(ConstantLightController2);
            try
            {
                // Position 11 is the last one read; any objects beyond it are not collected.
                lcaLonMarkObject = (Echelon.LNS.Interop.LcaLonMarkObject)lcaLonMarkObjects.ItemByIndex(11);
            }
            catch { lcaLonMarkObject = null; }

            if (lcaLonMarkObject != null)
            {
                lonMarkObjectInfo.LnsLonMarkObject = lcaLonMarkObject;

                lonMarkObjectInfoCollectionLocal.Add(lonMarkObjectInfo);
            }
            else
            {
                return true;
            }



            // The collection is handed out only after all eleven lookups succeed; false marks
            // success.
            lonMarkObjectInfoCollection = lonMarkObjectInfoCollectionLocal;
            return false;
        }



        #region NvoIndices

        /// <summary>
        /// These indices belong to the device family whose objects DeviceInfoPclonAndPslon
        /// collects. Each name pairs a variable with the object it belongs to. Occupancy
        /// controllers 1 to 3 have the consecutive setting indices 34 to 36.
        /// </summary>
        public const short NvoOccup_OccupancySensor_PlanoCentroLon = 9;
        public const short NviOccup_OccupanyController1_PlanoCentroLon = 19;
        public const short NvoOccupSetting_OccupanyController1_PlanoCentroLon = 34;
        public const short NvoOccupSetting_OccupanyController2_PlanoCentroLon = 35;
        public const short NvoOccupSetting_OccupanyController3_PlanoCentroLon = 36;
        
        public const short NvoLuxLevel_LightSensorWindow_PlanoCentroLon = 4;
        public const short NvoLuxLevel_LightSensorMid_PlanoCentroLon = 6;
        public const short NvoLuxLevel_LightSensorInner_PlanoCentroLon = 8;
        /// <summary>
        /// For each variable kind, the two constant light controllers sit one apart: lux level 57
        /// and 58, light setting 59 and 60, and ClManOverride 61 and 62.
        /// </summary>
        public const short NviLuxLevel_ConstantLightController1_PlanoCentroLon = 57;
        public const short NviLightSetting_ConstantLightController1_PlanoCentroLon = 59;
        public const short NviClManOverride_ConstantLightController1_PlanoCentroLon = 61;
        public const short NviLuxLevel_ConstantLightController2_PlanoCentroLon = 58;
        public const short NviLightSetting_ConstantLightController2_PlanoCentroLon = 60;
        public const short NviClManOverride_ConstantLightController2_PlanoCentroLon = 62;
        
        /// <summary>
        /// The remote control indices interleave: switch 47 and 48, then setting 49 and 50, for
        /// controls 1 and 2 respectively.
        /// </summary>
        public const short NvoRemoteSwitch_RemoteControl1_PlanoCentroLon = 47;
        public const short NvoRemoteSetting_RemoteControl1_PlanoCentroLon = 49;
        public const short NvoRemoteSwitch_RemoteControl2_PlanoCentroLon = 48;
        public const short NvoRemoteSetting_RemoteControl2_PlanoCentroLon = 50;
        public const short NvoScene_ScenePanel_PlanoCentroLon = 40;
        public const short NviScene_SceneController_PlanoCentroLon = 42;
        public const short NvoSceneSwitch_SceneController_PlanoCentroLon = 43;


        /// <summary>
        /// These indices belong to the family of DeviceInfoPresentLight180And360, which has a
        /// single lux level output. Apart from the lux level entry, each value here is the matching
        /// first-set value minus 4. For example, occupancy sensor 9 becomes 5 and scene panel 40
        /// becomes 36.
        /// </summary>
        public const short NvoOccup_OccupancySensor_PresentLight180360 = 5;
        public const short NviOccup_OccupanyController1_PresentLight180360 = 15;
        public const short NvoOccupSetting_OccupanyController1_PresentLight180360 = 30;
        public const short NvoOccupSetting_OccupanyController2_PresentLight180360 = 31;
        public const short NvoOccupSetting_OccupanyController3_PresentLight180360 = 32;
        /// <summary>
        /// The single light sensor keeps index 4, the same value as the window light sensor in the
        /// first set.
        /// </summary>
        public const short NvoLuxLevel_LightSensor_PresentLight180360 = 4;
        public const short NviLuxLevel_ConstantLightController1_PresentLight180360 = 53;
        public const short NviLightSetting_ConstantLightController1_PresentLight180360 = 55;
        public const short NviClManOverride_ConstantLightController1_PresentLight180360 = 57;
        public const short NviLuxLevel_ConstantLightController2_PresentLight180360 = 54;
        public const short NviLightSetting_ConstantLightController2_PresentLight180360 = 56;
        public const short NviClManOverride_ConstantLightController2_PresentLight180360 = 58;
        public const short NvoRemoteSwitch_RemoteControl1_PresentLight180360 = 43;
        public const short NvoRemoteSetting_RemoteControl1_PresentLight180360 = 45;
        public const short NvoRemoteSwitch_RemoteControl2_PresentLight180360 = 44;
        public const short NvoRemoteSetting_RemoteControl2_PresentLight180360 = 46;
        public const short NvoScene_ScenePanel_PresentLight180360 = 36;
        public const short NviScene_SceneController_PresentLight180360 = 38;
        public const short NvoSceneSwitch_SceneController_PresentLight180360 = 39;

  

        #endregion
        #region OpdParameterNames

        //Strings for OPD-Parameters
        //Constant Light Controller - ControlMode
        public const string OpdParameterNameKeyConstantLightControllerUCPTcontrolModeComboBoxControlType = "constantLightController3050.textBlockControlType.Text";

        //Scene Controller - SceneConfignTable
        public const string OpdParameterNameKeySeneControllerUCPTsceneConfigSzeneNumber = "sceneController3251.ParameterName.SzeneNumber.Text";
        /// <summary>
        /// These keys are resolved through GetOpdParameterName, and every overload returns the key
        /// unchanged when it cannot produce text from it.
        /// </summary>
        public const string OpdParameterNameKeySeneControllerUCPTsceneConfigSwitchValue = "sceneController3251.ParameterName.SzeneSwitchValue.Text";
        public const string OpdParameterNameKeySeneControllerUCPTsceneConfigSwitchState = "sceneController3251.ParameterName.SzeneSwitchState.Text";
        public const string OpdParameterNameKeySeneControllerUCPTsceneConfigRcSettingFunction = "sceneController3251.ParameterName.SzeneRcSettingFunction.Text";
        public const string OpdParameterNameKeySeneControllerUCPTsceneConfigRcSettingValue = "sceneController3251.ParameterName.SzeneRcSettingValue.Text";
        public const string OpdParameterNameKeySeneControllerUCPTsceneConfigRotationValue = "sceneController3251.ParameterName.SzeneRcSettingRotationValue.Text";

        //Remote Control - RemoteControllerUCPTremotecontrollerConfig
        public const string OpdParameterNameKeyRemoteControllerKeyUp = "remoteControl3200.ParameterName.KeyUp.Text";
        public const string OpdParameterNameKeyRemoteControllerKeyDown = "remoteControl3200.ParameterName.KeyDown.Text";
        public const string OpdParameterNameKeyRemoteControllerShortPressEvent = "remoteControl3200.ParameterName.ShortPressEvent.Text";
        public const string OpdParameterNameKeyRemoteControllerLongPressEvent = "remoteControl3200.ParameterName.LongPressEvent.Text";
        public const string OpdParameterNameKeyRemoteControllerReleasePressEvent = "remoteControl3200.ParameterName.ReleasePressEvent.Text";
        public const string OpdParameterNameKeyRemoteControllerSwitchValue = "remoteControl3200.ParameterName.SwitchValue.Text";
        public const string OpdParameterNameKeyRemoteControllerSwitchState = "remoteControl3200.ParameterName.SwitchState.Text";
        public const string OpdParameterNameKeyRemoteControllerRcSettingFunction = "remoteControl3200.ParameterName.RcSettingFunction.Text";
        public const string OpdParameterNameKeyRemoteControllerRcSettingValue = "remoteControl3200.ParameterName.RcSettingValue.Text";
        public const string OpdParameterNameKeyRemoteControllerRcSettingRotationValue = "remoteControl3200.ParameterName.RcSettingRotationValue.Text";
        #endregion
        #region OpdAndLanguageFileReadServices

        /// <summary>
        /// Get language text for OpdParameter
        /// </summary>
        public static string GetOpdParameterName(string key)
        {

            // The result starts as the key, so every failure path returns the key itself; for
            // example, an unknown key yields its own dotted text.
            string opdParameterName = key;
            // Without a configuration, nothing is looked up or traced.
            if (GlobalConfiguration != null)
            {
                // The existence check means GetLanguageTextByKey is called only for a known key. A
                // missing key is traced as an error when a trace source is set.
                if (GlobalConfiguration.ExistKeyInLanguageCollection(key))
                {
                    opdParameterName = GlobalConfiguration.GetLanguageTextByKey(key);
                }
                else
                    if (globalTraceSource != null) globalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.DeclarationsTraceId,
                        "Key: '{0}' not exist. Parametername coud not be created", key);
            }
            return opdParameterName;

        }
        /// <summary>
        /// Get language text for OpdParameter and parse it with index
        /// </summary>
        public static string GetOpdParameterName(string key, int index)
        {
            // This works like the one-argument overload, but the found text is a format pattern
            // whose {0} receives index. For example, the text "Scene {0}" with index 3 gives
            // "Scene 3".
            string opdParameterName = key;
            string opdParameterNameLoc = string.Empty;
            if (GlobalConfiguration != null)
            {
                if (GlobalConfiguration.ExistKeyInLanguageCollection(key))
                {
                    opdParameterNameLoc = GlobalConfiguration.GetLanguageTextByKey(key);
                    // If String.Format rejects the pattern, the FormatException is not caught here
                    // and reaches the caller.
                    opdParameterName = String.Format(opdParameterNameLoc, index);
                }
                else
                    if (globalTraceSource != null) globalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.DeclarationsTraceId,
                        "Key: '{0}' not exist. Parametername coud not be created", key);
                    
            }
            return opdParameterName;

        }

        /// <summary>
        /// Get language text and parse it with dynamic strings
        /// </summary>
        public static string GetOpdParameterName(string languageKey, string stringUpOrDown, string stringEvent)
        {
            // There is no existence check here, unlike the two overloads above. Any exception from
            // the lookup or from formatting is caught and traced, and the unchanged key is
            // returned.
            string opdParameterName = languageKey;
            string opdParameterNameLoc = string.Empty;
            if (GlobalConfiguration != null)
            {
                try
                {
                    opdParameterNameLoc = GlobalConfiguration.GetLanguageTextByKey(languageKey);
                    // The result is replaced only once formatting succeeds, so a failure in either
                    // call leaves the key as the result. For example, the pattern "{0} {1}" with
                    // "Up" and "Short" gives "Up Short".
                    opdParameterName = String.Format(opdParameterNameLoc, stringUpOrDown, stringEvent);
                }
                catch 
                {
                    if (globalTraceSource != null) globalTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, Declarations.DeclarationsTraceId,
                        "Parametername coud not be created. LanguageKey '{0}' ** stringUpOrDown '{1}' ** stringEvent '{2}'", 
                        languageKey, stringUpOrDown, stringEvent);
                }
            }
            return opdParameterName;

        }


        
        #endregion

        #region Standard stings
        /// <summary>
        /// This returns an empty string, not the bare message, while GlobalConfiguration is null.
        /// </summary>
        public static string GetStandardExceptionString(string errorMessage)
        {
            string exceptionText = string.Empty;
            if (GlobalConfiguration != null)
            {
                string standardString = GlobalConfiguration.GetLanguageTextByKey("Message.StandardExceptionText", true);
                // The message is an argument, not part of the pattern, so braces in it stay text.
                exceptionText = string.Format("{0} \n{1}", errorMessage, standardString);
            }
            // With a configuration, the message "Disk full" and the standard text "Try again"
            // yield "Disk full" followed by a space, a line feed and "Try again".
            return exceptionText;
        }
        #endregion
    }

    /// <summary>
    /// Trace ids of the configuration classes, with the numbers of Declarations.
    /// </summary>
    public enum Event
    {
        /// <summary>
        /// This equals 10, so tracing with this member uses the same id as ConfigurationTraceId.
        /// </summary>
        Configuration = Declarations.ConfigurationTraceId,
        /// <summary>
        /// This equals 11, the id of KeyedCollectionTraceId.
        /// </summary>
        ConfigKeyedCollectionBase = Declarations.KeyedCollectionTraceId
    }

    /// <summary>
    /// Trace id of the plug-in object, with the number of Declarations.
    /// </summary>
    public enum DebugLevel
    {
        /// <summary>
        /// This equals 2, the id of PlugInObjectTraceId.
        /// </summary>
        Debug = Declarations.PlugInObjectTraceId
    }
}
