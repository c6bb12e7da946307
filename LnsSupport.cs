using System.Collections.Generic;
using Echelon.LNS.Interop;
using Echelon.LNS.Plugin;
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using bravoRix;
using System.Windows;

namespace bravoRix
{
    /// <summary>
    /// Wraps LNS device template and component application handling for a plug-in; all user
    /// interaction goes out through the Dialog and CursorChange events, so a host that handles
    /// neither gets no prompts and the XIF search loop ends on the first pass.
    /// </summary>
    public class LnsSupport
    {

        #region "Events & Delegates"
        
        public delegate void CursorChangeEventHandler(object sender, CursorEventArgs e);
        public event CursorChangeEventHandler CursorChange;

        public delegate void DialogEventHandler(object sender, LnsMessageBoxEventArgs e);
        public event DialogEventHandler Dialog;

        public delegate void DeviceTemplateAddedEventHandler(object sender, LnsDeviceTemplateAddedEventArgs e);
        public event DeviceTemplateAddedEventHandler DeviceTemplateAdded;

        public delegate void ComponentAppAddedEventHandler(object sender, LnsComponentAppAddedEventArgs e);
        public event ComponentAppAddedEventHandler ComponentAppAdded;

        public delegate void ComponentAppRemovedEventHandler(object sender, LnsComponentAppRemovedEventArgs e);
        public event ComponentAppRemovedEventHandler ComponentAppRemoved;
        #endregion



        /// <summary>
        /// Returns an empty list for any scope other than DeviceType, and also when no template
        /// exists or can be imported; otherwise the list holds the component app collection of that
        /// one template.
        /// </summary>
        public List<LcaComponentApps> GetComponentApps(ref LcaClass objectServer, ref LcaSystem system, PluginCommand plugInCommand, string searchDirectory)
        {
            List<LcaComponentApps> lcaCaps = new List<LcaComponentApps>();
            LcaDeviceTemplates lcaDeviceTemplates = null;
            LcaDeviceTemplate lcaDeviceTemplate = null;
            LcaTemplateLibrary lcaTemplateLibrary = null;

            ComponentAppScope scope = plugInCommand.Scope;

            if (scope == ComponentAppScope.DeviceType)
            {
                lcaTemplateLibrary = system.TemplateLibrary;
                lcaDeviceTemplates = lcaTemplateLibrary.DeviceTemplates;
                lcaDeviceTemplate = null;
                try
                {
                    // ItemByProgramId throws when the id is absent, so the exception is swallowed
                    // and a null template leads to the import path below.
                    lcaDeviceTemplate = lcaDeviceTemplates.ItemByProgramId(plugInCommand.ProgramId);
                }
                catch
                {
                }
                if (lcaDeviceTemplate == null)
                {
                    lcaDeviceTemplate = AddDeviceTemplate(ref system, plugInCommand, searchDirectory);
                }
                if (lcaDeviceTemplate != null)
                {
                    lcaCaps.Add(lcaDeviceTemplate.ComponentApps);
                }
            }
            return lcaCaps;
        }




        /// <summary>
        /// Finds an existing template by program id, or locates a matching XIF, converts it and
        /// imports it. Returns null when the name is blank, when the user gives up, or when the
        /// import fails; an existing template is renamed if needed and returned like an imported
        /// one.
        /// </summary>
        private LcaDeviceTemplate AddDeviceTemplate(ref LcaSystem system, PluginCommand plugInCommand, string searchDirectory)
{

	        bool importFailed = false;
	        bool templateAdded = false;
	        string objectName = null;
	        string lonMarkBinPath = null;
	        string lonWorksPath = null;
	        string folder = null;
	        string nameOnly = null;
	        LcaTemplateLibrary templateLib = null;
	        LcaDeviceTemplates lcaDeviceTemplates = null;
	        LcaDeviceTemplate lcaDeviceTemplate = null;
	        string[] strArgs = null;
	        LnsMessageBoxEventArgs msgBoxEvtArgs = null;

            templateLib = system.TemplateLibrary;
            lcaDeviceTemplates = templateLib.DeviceTemplates;

            // error check user input
            if (string.IsNullOrWhiteSpace(plugInCommand.DeviceTemplateName))
            {
                return null;
            }
            LcaDeviceTemplate existingTemplate = null;
	        // The name is made unique before any lookup, so a rename below picks a name no other
	        // template already uses.
	        objectName = CreateObjectName(plugInCommand.DeviceTemplateName, ref lcaDeviceTemplates, string.Empty, string.Empty, ref existingTemplate);

            // Try to find the LcaDeviceTemplate
            try
            {
                lcaDeviceTemplate = lcaDeviceTemplates.ItemByProgramId(plugInCommand.ProgramId.Trim());
            }
            catch
            {
            }

	        // if we found it then make sure its name matches the name in MTX file, 
            // if not, set the name to the one in the MTX file.
            if ((lcaDeviceTemplate != null) )
	        {
                // The comparison uses the requested name, but the assignment uses the unique name,
                // which may carry a numeric suffix.
                if ((lcaDeviceTemplate.Name != plugInCommand.DeviceTemplateName))
	            {
                    lcaDeviceTemplate.Name = objectName;
	            }
                templateAdded = true;
            }
	        else
	        {
		        // find the xif file first
                //
                // Directory containing MTX file may contain the XIF file. Search for it.
                string[] filesInSearchDirectory = null;
                try
                {
                    if (!string.IsNullOrWhiteSpace(searchDirectory))
                    {
                        // Only the top level of the search directory is scanned, while the import
                        // directory below is scanned recursively.
                        filesInSearchDirectory = System.IO.Directory.GetFiles(searchDirectory, "*.xif", SearchOption.TopDirectoryOnly);
                    }
                }
                catch
                {
                }

                // now search the system's import directory looking for the file defined in the MTX file
                string[] filesInImportDirectory = null;
                try
                {
                    if (!string.IsNullOrWhiteSpace(system.ImportDirectory))
                    {
                        // A missing or unreadable directory leaves the array null, and that search
                        // is skipped.
                        filesInImportDirectory = System.IO.Directory.GetFiles(system.ImportDirectory, "*.xif", SearchOption.AllDirectories);
                    }
                }
                catch
                {
                }


		        string xifFilePath = String.Empty;
		        bool xifFileFound = false;
                if (filesInSearchDirectory != null)
		        {
			        // this loop will search the xif files in the search directory, looking for one with the specified program id
                    foreach (string candidatePath in filesInSearchDirectory)
                    {
                        // The loop variable is copied out because xifFilePath has to keep the
                        // match after the break.
                        xifFilePath = candidatePath;
				        if (XifFileHasProgramId(xifFilePath, plugInCommand.ProgramId))
				        {
					        xifFileFound = true;
					        break;
				        }
                    }
		        }

		        // if xif not found in the search directory, try the import directory
                if (!xifFileFound)
		        {
                    if (filesInImportDirectory != null)
			        {
				        // this loop will search all xif files in all subfolders of the import folder, looking for one with the specified program id
                        foreach (string candidatePath in filesInImportDirectory)
                        {
                            xifFilePath = candidatePath;
					        if (XifFileHasProgramId(xifFilePath, plugInCommand.ProgramId))
					        {
						        xifFileFound = true;
						        break;
					        }
                        }
			        }
		        }

		        // if still not found keep asking the user until they've had enough
		        while (xifFileFound == false)
		        {
			        strArgs = new string[]{plugInCommand.DeviceTemplateName, plugInCommand.ProgramId};
			        msgBoxEvtArgs = new LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult.None, strArgs, LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesSearchXIF);
			        if (Dialog != null)
			        {
				        Dialog(this, msgBoxEvtArgs);
			        }

			        if (msgBoxEvtArgs.DialogResult == System.Windows.Forms.DialogResult.Yes)
			        {
                        
                        strArgs = new string[]{plugInCommand.DeviceTemplateName, plugInCommand.ProgramId};
				        msgBoxEvtArgs = new LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult.None, strArgs, LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesOpenXIF);
				        if (Dialog != null)
				        {
					        Dialog(this, msgBoxEvtArgs);
				        }

				        if (msgBoxEvtArgs.DialogResult == System.Windows.Forms.DialogResult.OK)
				        {
					        // The handler for the open dialog must put the chosen path into
					        // StringArguments[0] before returning OK.
					        xifFilePath = msgBoxEvtArgs.StringArguments[0];
					        if (XifFileHasProgramId(xifFilePath, plugInCommand.ProgramId))
					        {
						        // this one looks good. take it!
						        xifFileFound = true;
					        }
					        else
					        {
						        // not what we want, but gosh darn them! let them have a little more time to see if they can come up with anything else
						        strArgs = new string[]{plugInCommand.DeviceTemplateName, plugInCommand.ProgramId, xifFilePath};
						        msgBoxEvtArgs = new LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult.None, strArgs, LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrWrongXifFile);
						        if (Dialog != null)
						        {
							        Dialog(this, msgBoxEvtArgs);
						        }
					        }
				        }
			        }
			        else
			        {
				        break;
			        }
		        }

		        if (xifFileFound == false)
		        {
			        // geez! This guy must of gotten sick of hitting no or cancel! Having no luck here either. Get outta here!

			        if (DeviceTemplateAdded != null)
			        {
				        // lcaDeviceTemplate is always null here, because this branch is only
				        // reached when no template was found.
				        DeviceTemplateAdded(this, new LnsDeviceTemplateAddedEventArgs(lcaDeviceTemplate, plugInCommand, false));
			        }
			        return null;
		        }

                // since this proc will take a while, tell the host to turn cursor to hour glass
                if (CursorChange != null)
                {
                    // From here on, every path reaches the Normal cursor event below, so the Wait
                    // and Normal events stay paired.
                    CursorChange(this, new CursorEventArgs(CursorEventArgs.CursorStates.Wait));
                }
	
		        // folder must end in a separator, because file names are appended to it directly.
		        folder = StringSupport.NormPath(FileSupport.GetFSOFileInfo(xifFilePath).Directory);
                nameOnly = FileSupport.GetFSOFileInfo(xifFilePath).PureName;

                lonWorksPath = GetLonWorksPath();
                // An empty registry value gives a path relative to the working directory, which
                // normally fails the File.Exists test, so conversion is skipped and the raw XIF is
                // imported.
                lonMarkBinPath = StringSupport.NormPath(lonWorksPath) + @"bin\xif32bin.exe";

		        // if the xif converter is installed, create the binary form of the xif
		        if (File.Exists(lonMarkBinPath))
		        {

			        // delete the xfb and xfo files that are possibly left over from a previous session or import
			        try
			        {
                        // Stale output is removed first so that Import cannot pick up a binary
                        // left over from an older XIF.
                        File.Delete(folder + StringSupport.Mid(nameOnly, 1, nameOnly.Length) + ".xfo");
                        File.Delete(folder + StringSupport.Mid(nameOnly, 1, nameOnly.Length) + ".xfb"); 
			        }
			        catch
			        {
				        // if we get here its either because file not found or file is read only. doesn't hurt to continue on
			        }

			        // create the xfb file
                    using (Process proc = new System.Diagnostics.Process())
                    {
                        proc.StartInfo.FileName = lonMarkBinPath;
                        proc.StartInfo.Arguments = "\"" + xifFilePath + "\" \"" + folder + nameOnly + ".xfb\"";

                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.CreateNoWindow = true;
                        // Standard output is redirected and read to its end before waiting for exit,
                        // so a full pipe cannot block the converter.
                        proc.StartInfo.RedirectStandardOutput = true;

                        proc.Start();
                        proc.StandardOutput.ReadToEnd();
                        proc.WaitForExit();
                    }
		        }

                try
                {
		        // Added under the unique name, so a template of another program id that holds
		        // the requested name is left alone. If Add still throws, lcaDeviceTemplate stays
		        // null and the Import call below throws a NullReferenceException, which is not a
		        // COMException and is not caught here.
		        lcaDeviceTemplate = lcaDeviceTemplates.Add(objectName, 1);
                }
                catch { }

		        try
		        {
			        lcaDeviceTemplate.Import(xifFilePath);
		        }
		        catch (COMException comException)
		        {
			        // Every COM failure is treated as final: importFailed selects the cleanup path below,
			        // and the import is not run again.
			        importFailed = true;
			        strArgs = new string[]{plugInCommand.DeviceTemplateName, plugInCommand.ProgramId, xifFilePath};
			        msgBoxEvtArgs = new LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult.None, strArgs, LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesNone);

			        // Known LNS HRESULTs are mapped to specific message types; any other code
			        // shows a general message with the code and text.
			        switch (comException.ErrorCode)
			        {
				        case -2147220415:
					        msgBoxEvtArgs.LnsMessageBoxType = LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrNsInvalidSidata;
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
				        case -2147220360:
					        msgBoxEvtArgs.LnsMessageBoxType = LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrNsCapacityLimit;
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
				        case -2147204492:
                            msgBoxEvtArgs.LnsMessageBoxType = LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrBadOrMissingXif;
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
				        case -2147204491:
                            msgBoxEvtArgs.LnsMessageBoxType = LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrBadOrMissingXfb;
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
				        case -2147204498:
					        msgBoxEvtArgs.LnsMessageBoxType = LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrObjectNotFound;
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
				        case -2147204427:
                            msgBoxEvtArgs.LnsMessageBoxType = LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrDevTemplateWithThisProgramExists;
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
				        default:
					        strArgs = new string[]{plugInCommand.DeviceTemplateName, plugInCommand.ProgramId, xifFilePath, comException.ErrorCode.ToString(), comException.Message};
					        msgBoxEvtArgs = new LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult.None, strArgs, LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrGeneral);
					        if (Dialog != null)
					        {
						        Dialog(this, msgBoxEvtArgs);
					        }
					        break;
			        }
		        }

                if (importFailed)
                {
                    strArgs = new string[]{ plugInCommand.DeviceTemplateName, plugInCommand.ProgramId, xifFilePath };
                    msgBoxEvtArgs = new LnsMessageBoxEventArgs(System.Windows.Forms.DialogResult.None, strArgs, LnsMessageBoxEventArgs.LnsMessageBoxTypes.LnsMessageBoxTypesErrFinal);
                    if (Dialog != null)
                    {
                        Dialog(this, msgBoxEvtArgs);
                    }
                    // The partly added template is removed by the name it was added under, so
                    // that no empty template is left behind.
                    lcaDeviceTemplates.Remove(objectName);
                    templateAdded = false;
                }
                else
                {
                    templateAdded = true;
                }
            }

            if (DeviceTemplateAdded != null)
	        {
				// Raised for both the found and the imported case; Added is true for a found
				// template and after a successful import.
				DeviceTemplateAdded(this, new LnsDeviceTemplateAddedEventArgs(lcaDeviceTemplate, plugInCommand, templateAdded));
			}

            // restore mouse cursor to normal
            if (CursorChange != null)
            {
                CursorChange(this, new CursorEventArgs(CursorEventArgs.CursorStates.Normal));
            }

            if (templateAdded)
	        {
		        return lcaDeviceTemplate;
	        }
	        else
	        {
		        return null;
	        }
        }



        /// <summary>
        /// Returns name unchanged if it is free or belongs to currentItem; otherwise it appends
        /// bracket-wrapped counters, giving for example "Dev", then "Dev1", "Dev2" with empty
        /// brackets.
        /// </summary>
        public string CreateObjectName(string name, ref LcaDeviceTemplates lnsCollection, string openBracket, string closeBracket, ref LcaDeviceTemplate currentItem)
{
	        int i = 0;
	        string strId = null;

	        //IMPORTANT: we stash name off to redim for clean slate on each do loop, so we don't have to go back to the original name
	        //to clear out the previously assigned id.
            string stashedName = name;

	        if (ObjectExists(ref lnsCollection, ref name, ref currentItem))
	        {
		        do 
		        {
			        i = i + 1;
			        strId = openBracket + (i).ToString() + closeBracket;
                    name = stashedName + strId;
		        } while (ObjectExists(ref lnsCollection, ref name));
	        }
	        return name;
        }



        public string CreateObjectName(string name, ref LcaComponentApps lnsCollection, string openBracket, string closeBracket, ref LcaComponentApp currentItem)
        {
	        int i = 0;
	        string strId = null;

	        //IMPORTANT: we stash name off to redim for clean slate on each do loop, so we don't have to go back to the original name
	        //to clear out the previously assigned id.
            string stashedName = name;

	        if (ObjectExists(ref lnsCollection, ref name, ref currentItem))
	        {
		        do 
		        {
			        i = i + 1;
			        strId = openBracket + (i).ToString() + closeBracket;
                    name = stashedName + strId;
		        } while (ObjectExists(ref lnsCollection, ref name));
	        }
	        return name;

        }




        public bool ObjectExists(ref LcaDeviceTemplates lnsCollection, ref string name)
        {
            LcaDeviceTemplate lcaDeviceTemplate = null;
	        return ObjectExists(ref lnsCollection, ref name, ref lcaDeviceTemplate);
        }



        /// <summary>
        /// A name lookup that throws counts as not existing. A hit on currentItem itself is not a
        /// clash. When currentItem is null, it is set to the item found.
        /// </summary>
        public bool ObjectExists(ref LcaDeviceTemplates lnsCollection, ref string name, ref LcaDeviceTemplate currentItem)
        {
	        LcaDeviceTemplate lnsItemFound = null;

	        try
	        {
		        lnsItemFound = lnsCollection[name];
	        }
            catch (Exception) 
            {
        		return false;
	        }

	        if (lnsItemFound == null)
	        {
		        return false;
	        }
	        else if (currentItem != null)
	        {
		        if (lnsItemFound == currentItem)
		        {
			        return false;
		        }
	        }
             else
	        {
		        currentItem = lnsItemFound;
	        }
	        return true;
        }


        public bool ObjectExists(ref LcaComponentApps lnsCollection, ref string name)
        {
            LcaComponentApp lcaCompApp = null;
	        return ObjectExists(ref lnsCollection, ref name, ref lcaCompApp);
        }


        public bool ObjectExists(ref LcaComponentApps lnsCollection, ref string name, ref LcaComponentApp currentItem)
{
	        LcaComponentApp lnsItemFound = null;

	        try
	        {
                lnsItemFound = lnsCollection[name];
            }
	        catch (Exception)
	        {
		        return false;
	        }

	        if (lnsItemFound == null)
	        {
		        return false;
	        }
	        else if (currentItem != null)
	        {
		        if (lnsItemFound == currentItem)
		        {
			        return false;
		        }
	        }
	        else
	        {
		        currentItem = lnsItemFound;
	        }

	        return true;
        }


        /// <summary>
        /// Reads only the fifth line; files shorter than that, unreadable ones, and missing ones
        /// all give false.
        /// </summary>
        public bool XifFileHasProgramId(string filePath, string programId)
        {
	        StreamReader fileHandle = null;
	        string programIdFromFile = String.Empty;

	        if (File.Exists(filePath))
	        {
		        // Line 5 of XIF format is firmware version string. this is the only
		        // instance of the NodeDefinitionID in the XIF, as near the top as we
		        // can get it, so that i'm only reading 5 lines of the XIF file instead of 15.
                try
                {
                    fileHandle = File.OpenText(filePath);
                    fileHandle.ReadLine();
                    fileHandle.ReadLine();
                    fileHandle.ReadLine();
                    fileHandle.ReadLine();
                    programIdFromFile = fileHandle.ReadLine();
                }
                catch
                {
                    return false;
                }
                finally
                {
                    if (fileHandle != null)
                    {
                        fileHandle.Close();
                    }
                }
            }
	        else
	        {
		        return false;
	        }

            if (!string.IsNullOrWhiteSpace(programIdFromFile))
	        {
		        // NOTE: The colons we're getting rid of are because the LcaDeviceTemplate.ImportDataSource
		        //  doesn't care if there are colons in the program id parsed from XIF,
		        //  but the LcaInterfaceImport.IsApplicable DoES CARE if there are colons
		        //  and it wants them back. So colons have to be found in the program id string
		        //  but not in the XIF.
                try
                {
                    // Only the first 23 characters are kept, which is the colon-separated program
                    // id, and then the colons are removed, so programId must be given without
                    // colons.
                    programIdFromFile = StringSupport.Left(programIdFromFile, 23);
                    programIdFromFile = programIdFromFile.Replace(":", string.Empty);
                }
                catch
                {
                    return false;
                }
		
		        //once the colons are GONE! the 2 strings should match
		        if (programIdFromFile != programId)
		        {
			        return false;
		        }                
	        }
	        else
	        {
		        return false;
	        }

	        //if we got here, then file exists and its program id matches so this is our very designated xif file
	        return true;
        }



        public string GetLonWorksPath()
{
	        RegistryKey registry = null;
	        string strLonWorksPath = string.Empty;

	        try
	        {
		        registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\LonWorks");
		        // A missing key makes registry null; the exception is swallowed and an empty
		        // string is returned.
		        strLonWorksPath = registry.GetValue("LonWorks Path", string.Empty).ToString();
	        }
	        catch
	        {
	        }
	        finally
	        {
		        if (registry != null)
		        {
			        registry.Close();
		        }
	        }

	        return strLonWorksPath;
        }




        /// <summary>
        /// Reuses an existing app matching server, command id and class id, otherwise adds one
        /// under a unique name. Properties are set on both, and the event reports capAdded, which
        /// is also true on reuse.
        /// </summary>
        public LcaComponentApp CreateComponentApp(LcaComponentApps caps, PluginCommand plugInCommand, string registeredServer, string versionNumber)
{
	        bool compAppFound = false;
	        int i = 0;
	        int j = 0;
	        int capCt = 0;
	        bool capAdded = true;

	        string capName = string.Empty;
	        string capDesc = string.Empty;
	        string tempCapName = string.Empty;

	        LcaComponentApp compApp = null;
	        LcaComponentApp existingCa = null;

	        if (caps != null)
	        {
                capName = plugInCommand.Name;
				capDesc = plugInCommand.Description;
                capCt = caps.Count;

		        // LNS collections are 1-based, hence the loop from 1 to Count.
		        for (i = 1; i <= capCt; i++)
		        {
			        compApp = caps[i];
			        if (compApp.RegisteredServer == registeredServer)
			        {
				        if (compApp.CommandId == Convert.ToInt32(plugInCommand.CommandId))
				        {
					        if (compApp.ComponentClassId == Convert.ToInt32(plugInCommand.ComponentClassId))
					        {
						        compAppFound = true;
						        break;
					        }
				        }
			        }
		        }

		        if (compAppFound == false)
		        {
			        // Without a name nothing is added, and no app is returned or reported.
			        if (string.IsNullOrWhiteSpace(capName))
			        {
				        capAdded = false;
				        compApp = null;
			        }
			        else
			        {
                        tempCapName = CreateObjectName(capName, ref caps, string.Empty, string.Empty, ref existingCa);

			            try
			            {
                            compApp = caps.Add(tempCapName, registeredServer, Convert.ToInt16(plugInCommand.ComponentClassId));
                        }
                        catch 
                        {
				            capAdded = false;
				            compApp = null;
			            }
			        }
		        }

		        if (capAdded)
		        {
		            if (compApp == null)
		            {
			            capAdded = false;
		            }
		            else
		            {
			            compApp.CommandId = Convert.ToInt32(plugInCommand.CommandId);
			            compApp.Description = capDesc;
			            compApp.VersionNumber = versionNumber;
                        // Takes five characters starting at position 2 of the program id.
                        compApp.ManufacturerId = StringSupport.Mid(plugInCommand.ProgramId, 2, 5);

			            if (plugInCommand.DefaultAppFlag)
			            {
				            compApp.DefaultAppFlag = true;

				            //once we've set the flag correctly for the new guy, turn it off for the old one if one exists
                            capCt = caps.Count;

				            for (j = 1; j <= capCt; j++)
				            {
					            existingCa = caps[j];

					            // Apps that differ only in instance can share a command id, so any
					            // other server or class with the same command loses the default
					            // flag, and only this one keeps it.
					            if (existingCa.RegisteredServer != compApp.RegisteredServer || existingCa.ComponentClassId != compApp.ComponentClassId) // again threw me, different instance ids two id 3's in one device
					            {
						            if (existingCa.CommandId == compApp.CommandId)
						            {
							            existingCa.DefaultAppFlag = false;
						            }
					            }
				            }
			            }
			            else
			            {
				            compApp.DefaultAppFlag = false;
			            }

		            }
		        }
	        }

	        if (ComponentAppAdded != null)
	        {
		        ComponentAppAdded(this, new LnsComponentAppAddedEventArgs(compApp, plugInCommand, capAdded));
	        }
	        return compApp;
        }



        /// <summary>
        /// Removes the first app matching server, command id and class id; capName stays empty when
        /// no match is found.
        /// </summary>
        public void RemoveComponentApp(LcaComponentApps caps, PluginCommand plugInCommand, string registeredServer)
        {
	        bool compAppFound = false;
	        int i = 0;
	        int capCt = 0;
	        bool capRemoved = true;
	        string capName = string.Empty;

	        LcaComponentApp compApp = null;

	        if (caps != null)
	        {
                capCt = caps.Count;
		
		        for (i = 1; i <= capCt; i++)
		        {
			        compApp = caps[i];
			        if (compApp.RegisteredServer == registeredServer)
			        {
				        if (compApp.CommandId == Convert.ToInt32(plugInCommand.CommandId))
				        {
					        if (compApp.ComponentClassId == Convert.ToInt32(plugInCommand.ComponentClassId))
					        {
						        compAppFound = true;
						        break;
					        }
				        }
			        }
		        }

		        if (compAppFound == false)
		        {
			        capRemoved = false;
		        }
		        else if (compApp != null)
		        {
			        capName = compApp.Name;
			        try
			        {
				        caps.Remove(capName);
			        }
			        catch
			        {
				        capRemoved = false;
			        }
		        }
	        }

	        if (ComponentAppRemoved != null)
	        {
		        ComponentAppRemoved(this, new LnsComponentAppRemovedEventArgs(capName, plugInCommand, capRemoved));
	        }
        }


     
        
        public static LcaAppDevice GetAppDeviceFromLonMarkObject(LcaLonMarkObject lonMarkObject)
{
	        LcaAppDevice appDevice = null;

	        // get the appDevice. 
            if (lonMarkObject != null)
            {
                LcaLonMarkObjects lons = lonMarkObject.Parent;
                if (lons != null)
                {
                    LcaInterface lcaInterface = lons.Parent;
                    if (lcaInterface != null)
                    {
                        appDevice = lcaInterface.Parent;
                        return appDevice;
                    }
                }
            }
	        return appDevice;
        }



        /// <summary>
        /// Returns false and an empty name when the device is null or no object exists at the
        /// index.
        /// </summary>
        public static bool GetLonMarkObjectNameByIndex(LcaAppDevice appDevice, ushort index, ref string name)
        {
            bool found = false;
	        name = string.Empty;

            if (appDevice != null)
	        {
                LcaInterface lcaInterface = appDevice.Interface;
		        LcaLonMarkObjects lons = lcaInterface.LonMarkObjects;
		        LcaLonMarkObject lonMarkObject = null;

		        try
		        {
                    lonMarkObject = lons.ItemByIndex(index);
                }
		        catch
		        {
		        }


		        // found the lonMarkObject at this index
		        // NOTE: if the app author didn't give the the LonMarkObjects good names, then
		        //  the situation gets hair.
		        // get the name
		        if (lonMarkObject != null)
		        {
			        name = lonMarkObject.Name;
			        found = true;
		        }
	        }

	        return found;
        }




        /// <summary>
        /// The "UCPT_" prefix is checked before "UCPT" so that the underscore is removed too; names
        /// without a prefix are returned unchanged.
        /// </summary>
        public static string GetCleanedCpName(string name)
        {
	        string checkName = name;

	        //generic clean for anything that mad it this far
	        if (StringSupport.Left(name, 4) == "SCPT")
	        {
		        checkName = StringSupport.Right(name, name.Length - 4);
	        }
	        else if (StringSupport.Left(name, 5) == "UCPT_")
	        {
		        checkName = StringSupport.Right(name, name.Length - 5);
	        }
	        else if (StringSupport.Left(name, 4) == "UCPT")
	        {
		        checkName = StringSupport.Right(name, name.Length - 4);
	        }

	        return checkName;
        }


    }
}
