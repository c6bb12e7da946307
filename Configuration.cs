/*
 * Holds the program's global settings: it registers itself as Declarations.GlobalConfiguration,
 * loads language XML files from Directory and picks the one that best fits a culture, writes the
 * current language's texts into a WPF visual tree, and saves and reloads device parameter files.
 * Every XML file must pass the root-name and GUID checks in LoadConfigurationFile before its root
 * element goes to a collection's ReadCollection. Problems are reported as warnings through the
 * TriggerTrace event; Open is the exception and throws instead. SetDeviceInfos should run before
 * parameter files are saved or loaded, because both stamp or compare the device program ID it
 * stores.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using System.Xml;

namespace bravoRix
{
    /// <summary>
    /// Implementation of the Configuration    
    /// </summary>
    public class Configuration
    {
        #region member

        /// <summary>
        /// Lock object for reading and replacing _languages; GetLanguageTextByKey and
        /// ExistKeyInLanguageCollection hold it for their whole lookup.
        /// </summary>
        private readonly Object _lockLanguages = new Object();
        /// <summary>
        /// Backing delegate for the TriggerTrace event; the add and remove accessors replace it as
        /// a whole rather than changing it in place.
        /// </summary>
        private TraceEventHandler _triggerTrace;
        /// <summary>
        /// Filled by every language file read in Open; its CurrentLanguage is the one chosen there
        /// and is used for all text lookups.
        /// </summary>
        private CfgLanguages _languages;
        /// <summary>
        /// Holds the objects read from or written to a parameter file; it is cleared at the start
        /// of each save and each parameter load.
        /// </summary>
        private CfgFileLonMarkObjects _fileLonMarkObjects;
        /// <summary>
        /// The device fields keep these defaults until SetDeviceInfos recognises a program ID; an
        /// empty _deviceProgramID is still written to parameter files and compared against them.
        /// </summary>
        private DeviceTypes _deviceType = DeviceTypes.Unknown;
        private string _deviceName = string.Empty;
        private string _deviceProgramID = string.Empty;
        /// <summary>
        /// Must be set before Open, which searches this directory for language files.
        /// </summary>
        private string directory;
        private int _selectedLCID;
        /// <summary>
        /// Starts at 9 and keeps that value until SelectedLCID receives a positive value;
        /// _selectedSubLanguageIdentifier starts at 0.
        /// </summary>
        private ushort _selectedPrimaryLanguageIdentifier = 9;
        private ushort _selectedSubLanguageIdentifier;

        #endregion member

        #region constructor / destructor

        /// <summary>
        /// constructor with file list
        /// </summary>                
        public Configuration()
        {
            // Assigned before the collections are created, because any ConfigKeyedCollectionBase
            // instance binds its trace delegate to Declarations.GlobalConfiguration.OnTriggerTrace
            // when it is constructed; the most recently built Configuration becomes the global
            // one.
            Declarations.GlobalConfiguration = this;
            this._languages = new CfgLanguages();
            this._fileLonMarkObjects = new CfgFileLonMarkObjects();
        }

        #endregion constructor / destructor

        #region class events              
        /// <summary>
        /// Subscribing and unsubscribing use no lock: each accessor builds a new delegate from the
        /// value it read and publishes it with CompareExchange. It retries when another thread
        /// replaced _triggerTrace in between, so no concurrent subscription is lost.
        /// </summary>
        public event TraceEventHandler TriggerTrace
        {
            add
            {
                TraceEventHandler prevHandler;
                TraceEventHandler curHandler = this._triggerTrace;
                do
                {
                    prevHandler = curHandler;
                    TraceEventHandler newHandler = (TraceEventHandler)Delegate.Combine(prevHandler, value);
                    // CompareExchange returns the field's value from before the call; if that
                    // differs from prevHandler, no exchange happened and the loop runs again with
                    // the newer value.
                    curHandler = System.Threading.Interlocked.CompareExchange(ref this._triggerTrace, newHandler, prevHandler);
                } while (curHandler != prevHandler);
            }
            remove
            {
                TraceEventHandler prevHandler;
                TraceEventHandler curHandler = this._triggerTrace;
                do
                {
                    prevHandler = curHandler;
                    // Removing a handler that is not subscribed leaves the delegate unchanged;
                    // removing the last handler makes Delegate.Remove return null, which empties
                    // the event.
                    TraceEventHandler newHandler = (TraceEventHandler)Delegate.Remove(prevHandler, value);
                    curHandler = System.Threading.Interlocked.CompareExchange(ref this._triggerTrace, newHandler, prevHandler);
                } while (curHandler != prevHandler);
            }
        }
        /// <summary>
        /// Reads the field once into a local, so a handler that another thread removes after the
        /// null check cannot lead to a call on null; with no subscribers the message is dropped.
        /// </summary>
        internal virtual void OnTriggerTrace(TraceEventArgs e)
        {
            TraceEventHandler handler = this._triggerTrace;

            if (handler != null)
                handler(this, e);
        }

        #endregion class events

        #region class properties

        /// <summary>
        /// access to the languages entries
        /// </summary>
        /// <remarks>
        /// access has been implemented by monitor access
        /// </remarks>
        private CfgLanguages Languages
        {
            get
            {
                CfgLanguages result;

                // The lock covers only fetching or replacing the reference; callers that use the
                // returned collection afterwards do so outside it.
                lock (_lockLanguages)
                {
                    result = _languages;
                }

                return result;
            }
            set
            {
                lock (_lockLanguages)
                {
                    _languages = value;
                }
            }
        }

        /// <summary>
        /// acces to the parameter entries 
        /// </summary>
        public CfgFileLonMarkObjects FileLonMarkObjects
        {
            get
            {
                return _fileLonMarkObjects;
            }
            set
            {
                // Whatever collection is assigned here is the one that LoadConfigurationFile,
                // SaveParameterFile and LoadParameterFile later clear and fill.
                _fileLonMarkObjects = value;
            }
        }

        /// <summary>
        /// directory containing the configuration files
        /// </summary>
        public string Directory
        {
            get
            {
                return directory;
            }
            set
            {
                directory = value;
            }
        }

        /// <summary>
        /// Read-only; only SetDeviceInfos changes it, together with DeviceName and DeviceProgramID.
        /// </summary>
        public DeviceTypes DeviceType
        {
            get
            {
                return _deviceType;
            }
        }

        public string DeviceName
        {
            get
            {
                return _deviceName;
            }
        }
        public string DeviceProgramID
        {
            get
            {
                return _deviceProgramID;
            }
        }

        public int SelectedLCID
        {
            get
            {
                return _selectedLCID;
            }
            set
            {
                // A positive LCID is also split into the primary and sub language identifiers
                // through ConvertSupport; zero or a negative value is stored but leaves both
                // identifiers as they were.
                _selectedLCID = value;
                if (_selectedLCID > 0)
                {
                    ConvertSupport.LcidToLanguageIdentifiers(_selectedLCID, ref _selectedPrimaryLanguageIdentifier, ref _selectedSubLanguageIdentifier);
                }
            }
        }
        /// <summary>
        /// Holds either the starting value or the value derived from the last positive
        /// SelectedLCID.
        /// </summary>
        public ushort SelectedPrimaryLanguageIdentifier
        {
            get
            {
                return _selectedPrimaryLanguageIdentifier;
            }
        }

        public ushort SelectedSubLanguageIdentifier
        {
            get
            {
                return _selectedSubLanguageIdentifier;
            }
        }
        #endregion class properties

        #region class methods              
        /// <summary>
        /// opens all language configuration files
        /// </summary>
        /// <param name="culture">culture used to select the best language</param>
        public void Open(CultureInfo culture)
        {
            // Open throws rather than returning false: DirectoryNotFoundException when Directory
            // does not exist, and NoResourceFoundException when no language was loaded or none
            // fits the culture. Exceptions from DirectoryInfo, for example for a null Directory,
            // are rethrown unchanged.
            DirectoryInfo dirInfo = null;

            try
            {
                dirInfo = new DirectoryInfo(directory);
            }
            catch (Exception)
            {                
                throw;
            }

            if (dirInfo.Exists)
            {
                FileInfo[] languageFiles = null;

                // Only files with the extension Declarations.ExtensionLanguageFiles are read; a
                // file that fails loading or the root and GUID checks is skipped with a warning
                // and does not stop the loop.
                languageFiles = dirInfo.GetFiles(string.Format("*.{0}", Declarations.ExtensionLanguageFiles));

                foreach (FileInfo languageFile in languageFiles)
                {
                   // The boolean result is not used; the Count check below is what detects that no
                   // file delivered a language.
                   this.LoadConfigurationFile(languageFile.FullName, ConfigurationFileType.Language);                   
                }

                // Languages is not cleared before the loop, so languages read by an earlier call
                // to Open stay in the collection.
                if (Languages.Count == 0)
                {
                    throw new NoResourceFoundException("No language found.");
                }

                {
                    // An exception from GetBestResource and a null result both end in the same
                    // NoResourceFoundException, and in both cases CurrentLanguage keeps its old
                    // value.
                    CfgLanguage language = null;

                    try
                    {
                        language = Languages.GetBestResource(culture);
                    }
                    catch
                    {
                        throw new NoResourceFoundException("No language found.");
                    }

                    if (language == null)
                    {
                        throw new NoResourceFoundException("No language found.");
                    }

                    // From here on, GetResourceText, ResourcesToVisual and the
                    // GetLanguageTextByKey methods read their texts from this language.
                    Languages.CurrentLanguage = language;

                    Int32 lcid = 0;
                    // The chosen language's identifiers are combined into an LCID, which is stored
                    // through SelectedLCID; its setter splits it again into
                    // SelectedPrimaryLanguageIdentifier and SelectedSubLanguageIdentifier. An LCID
                    // of 0 would leave both at their previous values.
                    ConvertSupport.LanguageIdentifiersToLcid(language.PrimaryLanguageIdentifier, language.SubLanguageIdentifier, ref lcid);
                    SelectedLCID = lcid;
                }
            }
            else
            {
                throw new DirectoryNotFoundException();
            }
        }

        public bool GetResourceText(string key, string name, ref string result, ref string value)
        {
            // Looks up key in the current language and copies its Text into value. On failure,
            // value is left unchanged and a line is appended to result, so one result string can
            // collect the messages of many calls. This method reads _languages directly rather
            // than through the locked Languages property.
            if (this._languages.CurrentLanguage == null)
            {
                result += string.Format("Language file not exist \r\n");
                return false;                
            }

            try
            {
                // Any exception from the lookup, such as for a key missing from the collection,
                // becomes the "not found" message, which names both the key and the element name
                // passed in.
                value = this._languages.CurrentLanguage.LanguageStrings[key].Text;                
            }
            catch
            {
                result += string.Format("Key {1} for element {0} not found in language file \r\n", name, key);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the content of the visual
        /// </summary>
        /// <param name="visual">visual to be visualized</param>
        public void ResourcesToVisual(Visual visual, string prefix, System.Windows.Style toolTipStyle)
        {
            // Writes localized texts into a visual, then recurses into its visual children and
            // into the items of combo boxes and menus. Keys are built as prefix + element Name +
            // suffix: with prefix "Main." and a Button named "Save", "Main.Save.Text" sets its
            // Content and "Main.Save.ToolTip" adds a tooltip. A missing or empty text leaves the
            // property as it was.
            CfgLanguageStrings languageCollection = Languages.CurrentLanguage.LanguageStrings;
            System.Windows.FrameworkElement feElement = null;
            bool error = false;
            string typeName = string.Empty;
            string keyText = string.Empty;
            string keyTooltip = string.Empty;
            string keyInputGestureText = string.Empty;
            string textValue = string.Empty;
            string tooltipValue = string.Empty;
            string inputGestureTextValue = string.Empty;
            int childrenCount = 0;
            Visual visualChild = null;

            if (visual != null)
            {
                // typeName takes the base type's name only when that base type is named Window, so
                // any custom window class is handled as "Window". Every other element uses its own
                // type name, so a class derived from Button matches a case below only if its own
                // name is listed, like ParameterButton or MenuButton.
                typeName = visual.GetType().BaseType.Name;

                if (visual.GetType().BaseType.Name != "Window")
                {
                    typeName = visual.GetType().Name;
                }

                error = false;
                try
                {
                    // A visual that is not a FrameworkElement has no Name to build keys from; the
                    // failed cast only skips the text settings, and the element's children are
                    // still visited below.
                    feElement = (System.Windows.FrameworkElement)visual;
                }
                catch
                {
                    error = true;
                }

                if (!error)
                {
                    textValue = string.Empty;
                    tooltipValue = string.Empty;
                    keyText = prefix + feElement.Name + ".Text";
                    keyTooltip = prefix + feElement.Name + ".ToolTip";

                    if (languageCollection.KeyExistsInCollection(keyText))
                    {
                        textValue = languageCollection.GetTextByKey(keyText);
                    }

                    // Only the type name chooses the case, and each case casts to the control
                    // class whose property shows the text, so the listed names must match those
                    // classes.
                    switch (typeName)
                    {
                        case "Window":
                            System.Windows.Window w = (System.Windows.Window)feElement;
                            if (!string.IsNullOrEmpty(textValue))
                            {
                                w.Title = textValue;
                            }
                            break;

                        case "Button":
                        case "CheckBox":
                        case "ComboBoxItem":
                        case "Expander":
                        case "Frame":
                        case "GroupItem":
                        case "HeaderedContentControl":
                        case "Label":
                        case "ListBoxItem":
                        case "ListViewItem":
                        case "RadioButton":
                        case "ScrollViewer":
                        case "StatusBarItem":
                        case "ParameterButton":
                            // Every name in this group is a ContentControl, so the text becomes
                            // its Content and replaces any content set in XAML.
                            System.Windows.Controls.ContentControl c = (System.Windows.Controls.ContentControl)feElement;
                            if (!string.IsNullOrEmpty(textValue))
                            {
                                c.Content = textValue;
                            }
                            break;

                        case "GroupBox":
                            System.Windows.Controls.GroupBox g = (System.Windows.Controls.GroupBox)feElement;
                            if (!string.IsNullOrEmpty(textValue))
                            {
                                g.Header = textValue;
                            }
                            break;

                        case "TextBlock":
                            System.Windows.Controls.TextBlock t = (System.Windows.Controls.TextBlock)feElement;
                            if (!string.IsNullOrEmpty(textValue))
                            {
                                t.Text = textValue;
                            }
                            break;

                        case "TabItem":
                            System.Windows.Controls.TabItem ti = (System.Windows.Controls.TabItem)feElement;

                            if (!string.IsNullOrEmpty(textValue))
                            {
                                ti.Header = textValue;
                            }
                            break;
                        case "MenuItem":
                            // A MenuItem's text goes to its Header; its shortcut label comes from
                            // a separate ".InputGestureText" key and is set whenever that key
                            // exists, even when the text is empty.
                            System.Windows.Controls.HeaderedItemsControl h = (System.Windows.Controls.HeaderedItemsControl)feElement;

                            if (!string.IsNullOrEmpty(textValue))
                            {
                                h.Header = textValue;
                            }

                            System.Windows.Controls.MenuItem mi = (System.Windows.Controls.MenuItem)feElement;
                            keyInputGestureText = prefix + feElement.Name + ".InputGestureText";

                            if (languageCollection.KeyExistsInCollection(keyInputGestureText))
                            {
                                inputGestureTextValue = languageCollection.GetTextByKey(keyInputGestureText);
                                mi.InputGestureText = inputGestureTextValue;
                            }

                            break;
                        case "MenuButton":
                            MenuButton mb = (MenuButton)feElement;
                            if (!string.IsNullOrEmpty(textValue))
                            {
                                mb.Text = textValue;
                            }
                            break;
                    }

                    if (languageCollection.KeyExistsInCollection(keyTooltip))
                    {
                        tooltipValue = languageCollection.GetTextByKey(keyTooltip);
                    }

                    // A new ToolTip object is created for each element so that the optional style
                    // can be applied; an existing tooltip is replaced only when a non-empty text
                    // is found.
                    if (!string.IsNullOrEmpty(tooltipValue))
                    {
                        System.Windows.Controls.ToolTip t = new System.Windows.Controls.ToolTip();
                        if (toolTipStyle != null)
                        {
                            t.Style = toolTipStyle;
                        }
                        t.Content = tooltipValue;
                        feElement.ToolTip = t;
                    }
                }

                // Check child elements
                childrenCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(visual);

                // Children are visited whether or not this element itself was localized, so the
                // whole subtree below visual is covered.
                for (int i = 0; i < childrenCount; i++)
                {
                    visualChild = (Visual)System.Windows.Media.VisualTreeHelper.GetChild(visual, i);
                    ResourcesToVisual(visualChild, prefix, toolTipStyle);
                }

                // Check children in collections
                switch (typeName)
                {
                    // Items that are not visual elements, such as strings or data objects, give
                    // null and are skipped.
                    case "ComboBox":
                        // The items of these controls are walked as well, so items that the visual
                        // tree walk does not reach, such as those of a closed menu or drop-down,
                        // still receive their texts.
                        System.Windows.Controls.ComboBox cb = (System.Windows.Controls.ComboBox)feElement;
                        for (int i = 0; i < cb.Items.Count; i++)
                        {
                            visualChild = cb.Items[i] as Visual;
                            ResourcesToVisual(visualChild, prefix, toolTipStyle);
                        }
                        break;
                    case "Menu":
                        System.Windows.Controls.Menu m = (System.Windows.Controls.Menu)feElement;
                        for (int i = 0; i < m.Items.Count; i++)
                        {
                            visualChild = m.Items[i] as Visual;
                            ResourcesToVisual(visualChild, prefix, toolTipStyle);
                        }
                        break;
                    case "ContextMenu":
                        System.Windows.Controls.ContextMenu cm = (System.Windows.Controls.ContextMenu)feElement;
                        for (int i = 0; i < cm.Items.Count; i++)
                        {
                            visualChild = cm.Items[i] as Visual;
                            ResourcesToVisual(visualChild, prefix, toolTipStyle);
                        }
                        break;
                    case "MenuItem":
                        System.Windows.Controls.MenuItem mi = (System.Windows.Controls.MenuItem)feElement;
                        for (int i = 0; i < mi.Items.Count; i++)
                        {
                            visualChild = mi.Items[i] as Visual;
                            ResourcesToVisual(visualChild, prefix, toolTipStyle);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// loads a ConfigurationFile
        /// </summary>
        /// <param name="fileName">file to load</param>
        public bool LoadConfigurationFile(string fileName, ConfigurationFileType configurationFileType)
        {
            // Reads one XML file and hands its root element to the collection that
            // configurationFileType selects. False means the file could not be read, could not be
            // normalized, or failed the root-name or GUID check; how many entries ReadCollection
            // accepts does not affect the result.
            OnTriggerTrace(new TraceEventArgs(TraceEventType.Verbose, (int)Event.Configuration, string.Format("Load file '{0}'", fileName)));

            // Try to load the file
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities that the file references are not
            // fetched during loading.
            doc.XmlResolver = null;

            try
            {
                doc.Load(fileName);
            }
            catch
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("Configuration file '{0}' could not be loaded", fileName)));
                return false;
            }

            try
            {
                // Normalize merges adjacent text nodes, so each property value reaches the
                // collections as a single text node.
                doc.Normalize();
            }
            catch
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("Configuration file '{0}' could not be normalize", fileName)));
                return false;
            }

            // Test RootElement of the doc
            XmlElement rootElement = null;
            
            // Both checks must pass: the root element must be named Declarations.RootName and
            // carry a GUID attribute equal to Declarations.RootGUID, the same pair that
            // SaveParameterFile writes.
            if (!GetRootElement(ref doc, fileName, out rootElement))
            {
                return false;
            }             

            if (!CheckGuid(ref rootElement, fileName))
            {
                return false;
            }

            switch( configurationFileType)
            {
                case ConfigurationFileType.Language:
                    // Language files add to the existing languages, which is how Open gathers
                    // several files into one collection.
                    this.Languages.ReadCollection(rootElement);
                    break;

                case ConfigurationFileType.Parameter:

                    // Parameter content is cleared first, so afterwards FileLonMarkObjects holds
                    // only the objects from this one file.
                    this.FileLonMarkObjects.Clear();
                    this.FileLonMarkObjects.ReadCollection(rootElement);
                    break;
            }            

            return true;
        }

        /// <summary>
        /// Saves the current raw values of every config property of the device's LonMark objects,
        /// as hex bytes, in a parameter file.
        /// </summary>
        public bool SaveParameterFile(string fileName, LonMarkObjectInfoCollection lonMarkObjectInfoCollection)
        {
            // FileLonMarkObjects is rebuilt from the device's objects before writing, which
            // discards whatever an earlier load or save left there.
            this.FileLonMarkObjects.Clear();
            foreach (LonMarkObjectInfo lonMarkObjectInfo in lonMarkObjectInfoCollection)
            {
                // Objects without config properties are not written at all, and properties whose
                // value is not available from LNS are left out of their object.
                if (lonMarkObjectInfo.LnsConfigProperties == null)
                {
                    continue;
                }
                CfgFileLonMarkObject fileLonMarkObject = new CfgFileLonMarkObject();
                fileLonMarkObject.Name = lonMarkObjectInfo.Name;
                // Each object is stamped with the current DeviceProgramID, which LoadParameterFile
                // later compares to decide whether the object belongs to this device.
                fileLonMarkObject.ProgramID = this.DeviceProgramID;
                foreach (LnsConfigProperty configProperty in lonMarkObjectInfo.LnsConfigProperties)
                {
                    if (configProperty.IsLnsValueAvailable)
                    {
                        CfgConfigPropertyRawValue rawValue = new CfgConfigPropertyRawValue();
                        rawValue.ConfigPropertyName = configProperty.Name;
                        // BitConverter.ToString gives upper-case hex pairs joined by hyphens,
                        // which are replaced by spaces: bytes 10, 255, 16 are stored as "0A FF
                        // 10".
                        rawValue.RawValue = BitConverter.ToString(configProperty.ValueCurrent).Replace('-', ' ');
                        fileLonMarkObject.ConfigPropertyRawValues.Add(rawValue);
                    }
                }
                this.FileLonMarkObjects.Add(fileLonMarkObject);
            }

            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            // The root name and GUID attribute match what GetRootElement and CheckGuid require, so
            // the saved file can be read back through LoadConfigurationFile.
            XmlElement rootElement = doc.CreateElement(Declarations.RootName);
            rootElement.SetAttribute("GUID", Declarations.RootGUID);
            doc.AppendChild(rootElement);
            try
            {
                // The result reflects only exceptions from writing and saving, such as an
                // unwritable path; the boolean that WriteCollection returns does not affect it.
                this.FileLonMarkObjects.WriteCollection(doc, rootElement);
                doc.Save(fileName);
            }
            catch (Exception ex)
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("Parameter file '{0}' could not be saved: {1}", fileName, ex.Message)));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads a parameter file and sets its raw values as the pending values of the matching
        /// config properties. Objects saved for another program ID and values of another length
        /// are left out; false means the file itself was rejected.
        /// </summary>
        public bool LoadParameterFile(string fileName, LonMarkObjectInfoCollection lonMarkObjectInfoCollection)
        {
            // Loading clears FileLonMarkObjects and refills it from the file; a rejected file
            // returns false before any config property is touched.
            if (!LoadConfigurationFile(fileName, ConfigurationFileType.Parameter))
            {
                return false;
            }

            foreach (CfgFileLonMarkObject fileLonMarkObject in this.FileLonMarkObjects)
            {
                // An object is applied only when its saved program ID equals DeviceProgramID and
                // the collection contains an object with the same name; otherwise it is skipped
                // with a warning.
                if (fileLonMarkObject.ProgramID != this.DeviceProgramID || !lonMarkObjectInfoCollection.Contains(fileLonMarkObject.Name))
                {
                    OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("'{0}' of '{1}' does not belong to this device", fileLonMarkObject.Name, fileLonMarkObject.ProgramID)));
                    continue;
                }
                LnsConfigProperties configProperties = lonMarkObjectInfoCollection[fileLonMarkObject.Name].LnsConfigProperties;
                foreach (CfgConfigPropertyRawValue rawValue in fileLonMarkObject.ConfigPropertyRawValues)
                {
                    try
                    {
                        LnsConfigProperty configProperty = configProperties[rawValue.ConfigPropertyName];
                        // Reverses the save format: "0A FF 10" is split on spaces, with empty
                        // parts from repeated spaces dropped, and each part is parsed as hex,
                        // giving bytes 10, 255, 16.
                        byte[] value = Array.ConvertAll(rawValue.RawValue.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), b => Convert.ToByte(b, 16));
                        // The value is applied only when its length equals the current pending
                        // value. A length mismatch, an unknown property name, and a part that is
                        // not a hex byte all end in the same warning below.
                        if (value.Length == configProperty.ValuePending.Length)
                        {
                            configProperty.ValuePending = value;
                            // continue skips the warning; the empty catch swallows exceptions from
                            // the lookup and the parsing, so every failure reaches the warning.
                            continue;
                        }
                    }
                    catch
                    {
                    }
                    OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("'{0}' of '{1}' could not be applied", rawValue.ConfigPropertyName, fileLonMarkObject.Name)));
                }
            }
            // Returns true even when some objects or values were skipped; those are reported only
            // as warnings.
            return true;
        }

        /// <summary>
        /// gets language text for element name
        /// </summary>
        /// <param name="key">key for language</param>
        public string GetLanguageTextByKey(string key)
        {
            string languageText = string.Empty;
            // The lock is held for the whole lookup; the Languages getter takes the same lock
            // again, which Monitor allows on the thread that already owns it.
            lock (_lockLanguages)
            {
                try
                {
                    languageText = Languages.CurrentLanguage.LanguageStrings.GetTextByKey(key);
                }
                catch
                {
                    // Any failure, including the case of no current language, returns this fixed
                    // text instead of throwing, and is reported on Declarations.GlobalTraceSource
                    // rather than through the TriggerTrace event.
                    languageText = "Error: GetLanguageTextByKey failed";
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)Event.Configuration, languageText);
                }
            }

            return languageText;
        }

        /// <summary>
        /// gets language text for element name
        /// </summary>
        /// <param name="key">key for language</param>
        public string GetLanguageTextByKey(string key, bool formatted)
        {
            string languageText = string.Empty;

            lock (_lockLanguages)
            {
                try
                {
                    // formatted is passed unchanged to GetTextByKey; failures are handled as in
                    // the single-argument overload.
                    languageText = Languages.CurrentLanguage.LanguageStrings.GetTextByKey(key, formatted);
                }
                catch
                {
                    languageText = "Error: GetLanguageTextByKey failed";
                    Declarations.GlobalTraceSource.TraceEvent(TraceEventType.Error, (int)Event.Configuration, languageText);
                }
            }

            return languageText;
        }

        /// <summary>
        /// checks if key exists in Collection
        /// </summary>
        /// <param name="key">key to check</param>
        public bool ExistKeyInLanguageCollection(string key)
        {
            string value = string.Empty;
            bool result = false;

            try
            {
                lock (_lockLanguages)
                {
                    // Existence is tested by reading the entry; any exception, whether from a
                    // missing key or from no current language, gives false.
                    value = Languages.CurrentLanguage.LanguageStrings[key].Text;
                    result = true;
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Get root element from document
        /// </summary>
        /// <param name="doc">Xml-Document</param>
        /// <param name="fileName">xml file name</param>
        /// <param name="root">Root of XML document</param>
        private bool GetRootElement(ref XmlDocument doc, string fileName, out XmlElement root)
        {
            // root is set to null first, so the caller gets null on every false result.
            root = null;

            try
            {
                root = doc.DocumentElement;
            }
            catch
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("Root element of the configuration file '{0}' could not be read.", fileName)));
                return false;
            }

            if (root == null)
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("Root element of the configuration file '{0}' could not be read.", fileName)));
                return false;
            }

            // The name comparison is exact and case-sensitive.
            if (root.Name != Declarations.RootName)
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("Root element of the configuration file '{0}' does not correspond to the key.", fileName)));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the GUID attribute of the element
        /// </summary>
        /// <param name="element">XML element</param>
        /// <param name="fileName">xml file name</param>
        private bool CheckGuid(ref XmlElement element, string fileName)
        {
            XmlAttribute guidAttribute = null;

            try
            {
                // Attributes["GUID"] returns null when the attribute is absent, which the next
                // check reports; the value must then equal Declarations.RootGUID exactly as a
                // string.
                guidAttribute = element.Attributes["GUID"];
            }
            catch
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("For the configuration file '{0}' could not be read the GUID of the element '{1}'.", fileName, element.Name)));
                return false;
            }

            if (guidAttribute == null)
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("For the configuration file '{0}' could not be read the GUID of the element '{1}'.", fileName, element.Name)));
                return false;
            }

            if (guidAttribute.Value != Declarations.RootGUID)
            {
                OnTriggerTrace(new TraceEventArgs(TraceEventType.Warning, (int)Event.Configuration, string.Format("For the configuration file '{0}' the GUID of the element '{1}' does not correspond to the key.", fileName, element.Name)));
                return false;
            }

            return true;
        }

        public bool SetDeviceInfos(ref Echelon.LNS.Interop.LcaAppDevice lnsAppDevice)
        {
            // Maps the device's program ID to one of four known device types and stores the type,
            // display name and ID together. Returns false when the ID is recognised and true when
            // it is not; for an unknown ID the stored values stay unchanged. The comparisons are
            // exact, and the first match wins.
            string programID = lnsAppDevice.ProgramId;
            bool error = true;

            if (programID == Declarations.ProgramIdPlanoCentroLon)
            {
                this._deviceType = DeviceTypes.PlanoCentroLON;
                this._deviceName = Declarations.NamePlanoCentroLon;
                this._deviceProgramID = programID;
                error = false;

            }
            else if (programID == Declarations.ProgramIdPresenceLight180)
            {
                this._deviceType = DeviceTypes.PresentLight180;
                this._deviceName = Declarations.NamePresenceLight180;
                this._deviceProgramID = programID;
                error = false;

            }
            else if (programID == Declarations.ProgramIdPresenceLight360)
            {
                this._deviceType = DeviceTypes.PresentLight360;
                this._deviceName = Declarations.NamePresenceLight360;
                this._deviceProgramID = programID;
                error = false;

            }
            else if (programID == Declarations.ProgramIdPlanoSpot360)
            {
                this._deviceType = DeviceTypes.PlanoSpot360;
                this._deviceName = Declarations.NamePlanoSpot360;
                this._deviceProgramID = programID;
                error = false;

            }

            return error;
        }

        /// <summary>
        /// supported configuration file types
        /// </summary>
        public enum ConfigurationFileType
        {
            /// <summary>
            /// Chooses the branch in LoadConfigurationFile: Language adds to the languages, while
            /// Parameter replaces the contents of FileLonMarkObjects.
            /// </summary>
            Language,
            Parameter
        }

        /// <summary>
        /// Enumeration for supported device types
        /// </summary>
        public enum DeviceTypes
        {
            /// <summary>
            /// unknown device
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// PlanoCentro LON
            /// </summary>
            PlanoCentroLON,

            /// <summary>
            ///  PresentLight LON 180°
            /// </summary>
            PresentLight180,

            /// <summary>
            ///  PresentLight LON 360°
            /// </summary>
            PresentLight360,

            /// <summary>
            ///  PlanoSpot LON 
            /// </summary>
            PlanoSpot360
        }

        public enum StorageFormatTypes
        {
            /// <summary>
            /// Invalid is -1; the two storage formats take the values 0 and 1.
            /// </summary>
            Invalid = -1,
            SignedScalar,
            UnsignedScalar
        }

        /// <summary>
        /// Handler signature for the TriggerTrace event; OnTriggerTrace passes the raising
        /// Configuration as sender.
        /// </summary>
        public delegate void TraceEventHandler(object sender, TraceEventArgs e);        

        #endregion class methods
    }
}
