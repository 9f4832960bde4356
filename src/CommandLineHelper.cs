/*
 * Runs one command-line request against the overclocking SDK's tuning, monitoring and
 * system-information wrappers, and prints the results to the console while copying them into text
 * or XML files under a fixed folder on drive C. All work happens inside the constructor: it sets
 * the XML flag, makes sure the folder exists, then dispatches on the first argument to the private
 * dump, tune and speed-optimizer methods. SDK wrapper objects are created afresh per command or
 * per method; the only state shared across methods is the XML flag and the column-header fields.
 * The exit code goes back through the ref parameter. The read-value command returns the control's
 * value times 100, while an empty argument list, a malformed read-value command and any failure
 * reaching the outer catch return int.MaxValue; every other path leaves the caller's value
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows;
using XtuCLI.Model;
using Intel.Overclocking.SDK.Tuning;
using System.IO;

namespace XtuCLI
{
    public class CommandLineHelper
    {
        //information needed to be displayed as console output and to file output
        private string id = "ID";
        /// <summary>
        /// These header strings label the columns of the single-control, single-monitor and
        /// all-monitors tables, so the header row and the data rows line up under the same format
        /// widths.
        /// </summary>
        private string name = "Name";
        private string unit = "Value[Unit]";
        private string min = "Min";
        private string max = "Max";
        /// <summary>
        /// Heads the column holding the difference between the first two supported values of a
        /// control.
        /// </summary>
        private string multipliers = "Multipliers";
        private string supportedValueCount = "Item Count";
        /// <summary>
        /// Set once in the constructor before dispatch. Only the three parameterless dump methods
        /// read it; the id-based commands always write text files.
        /// </summary>
        private bool createXMLflag = false;  //used to create xml files instead of the text files.
        /// <summary>
        /// The caller's resultcode is only overwritten on the paths set below, so for most
        /// successful commands it keeps whatever the caller passed, which App supplies as 0.
        /// </summary>
        public CommandLineHelper(string[] argStrings, ref int resultcode)
        {
            try
            {
                // LINQ Contains compares whole tokens with default string equality, so "xml"
                // anywhere in the list sets the flag but "XML" or "-xml" do not.
                if (argStrings.Contains("xml"))
                {
                    createXMLflag = true;
                }

                // The folder is created before any command runs because every writer below opens
                // files in it by absolute path. If creation fails, the exception lands in the
                // outer catch and the exit code becomes int.MaxValue.
                string folderName = @"C:\XTU_xmlFiles\";  //New folder to create and store all XTU xml or text files.
                if (!System.IO.Directory.Exists(folderName))
                {
                    System.IO.Directory.CreateDirectory(folderName);
                }


                


                // A lone token is admitted, so "-h", "-help" and "help" show the usage; each
                // command checks its own token count. No arguments at all return int.MaxValue.
                if (argStrings.Count() > 0)
                {
                    // Lowercasing makes the command token case-insensitive. A token that matches
                    // no case runs nothing and prints nothing, and the exit code is left as passed
                    // in.
                    switch (argStrings[0].ToLower())
                    {
                        case "-i":
                        case "-info":
                            // With "-i" alone this test fails and the command ends silently; an
                            // unknown second token falls through to the help text instead.
                            if ((argStrings.Count() > 1))
                            {
                                // The second token is lowered too, so "-i ALL" works; a trailing
                                // "xml" token is ignored here and only affects the output format
                                // through the flag.
                                switch (argStrings[1].ToLower())
                                {
                                    case "system":
                                        DumpServiceInfo();
                                        break;
                                    case "tuning":
                                        DumpTuningControlInfo();
                                        break;
                                    case "monitoring":
                                        DumpMonitorControlInfo();
                                        break;
                                    case "all":
                                        DumpServiceInfo();
                                        DumpTuningControlInfo();
                                        DumpMonitorControlInfo();
                                        break;
                                    default:
                                        DisplayHelpOptions();
                                        break;
                                }
                            }
                            break;

                        case "-t":
                        case "-tune":
                            // Requires exactly five tokens in the order -t -id <id> -v <value>, so
                            // an extra trailing token such as "xml" sends the request to the error
                            // branch. The id and value tokens are passed on as typed.
                            if ((argStrings.Count() == 5) && (argStrings[1].ToLower().Equals("-id") && argStrings[3].ToLower().Equals("-v")))
                            {
                                // The tune writes Control<id>.txt and the dump then reopens and
                                // overwrites that same file. After this pair the file holds the
                                // control's row, while the success or failure line appears only on
                                // the console.
                                SetTuningControlInfo(argStrings[2], argStrings[4]);
                                DumpTuningControlInfo(argStrings[2]);
                            }
                            else if ((argStrings.Count() == 3) && (argStrings[1].ToLower().Equals("-id")))
                            {
                                DumpTuningControlInfo(argStrings[2]);
                            }
                            else
                            {
                                Console.WriteLine("insufficient arguments/Invalid arguments");
                                // The StreamWriter path constructor overwrites, so Info.txt only
                                // ever holds the last error message; the -m error branch writes to
                                // the same file.
                                using (StreamWriter sw = new StreamWriter(@"C:\XTU_xmlFiles\Info.txt"))
                                {
                                    sw.WriteLine("insufficient arguments/Invalid arguments");
                                }
                            }
                            break;
                        case "-l":
                        case "-lsw":
                            // Unlike -t, this path prints only the value with its unit and reports
                            // it through the exit code, which makes it usable from scripts that
                            // read the exit code.
                            if ((argStrings.Count() == 5) && (argStrings[1].ToLower().Equals("-id") && argStrings[3].ToLower().Equals("-v")))
                            {
                                try
                                {
                                    TuningInfo tuningLibrary = new TuningInfo();
                                    // Tune's boolean result is not checked here, so the value read
                                    // next is whatever the control reports after the attempt.
                                    tuningLibrary.Tune(Convert.ToUInt32(argStrings[2]), Convert.ToDecimal(argStrings[4]), false);
                                    ClientTuningControl tc = tuningLibrary.GetClientTuningControl(Convert.ToUInt32(argStrings[2]));
                                    Console.WriteLine();
                                    Console.WriteLine("{0,-10}\n", (tc.ActiveValue + tc.Units));
                                    // The value is scaled by 100 and truncated toward zero. For
                                    // example, 33 becomes 3300, and 1.255 gives 125.5, which
                                    // becomes 125.
                                    resultcode = (int)(tc.ActiveValue * 100);
                                }
                                catch (Exception)
                                {
                                    Console.WriteLine("Invalid Id");
                                    resultcode = int.MaxValue;
                                }
                            }
                            else if ((argStrings.Count() == 3) && (argStrings[1].ToLower().Equals("-id")))
                            {
                                try
                                {
                                    TuningInfo tuningLibrary = new TuningInfo();
                                    ClientTuningControl tc = tuningLibrary.GetClientTuningControl(Convert.ToUInt32(argStrings[2]));
                                    Console.WriteLine();
                                    Console.WriteLine("{0,-10}\n", (tc.ActiveValue + tc.Units));
                                    resultcode = (int)(tc.ActiveValue * 100);

                                }
                                catch (Exception)
                                {
                                    Console.WriteLine("Invalid Id");
                                    resultcode = int.MaxValue;
                                }
                            }
                            else
                            {
                                // Any other token count for -l gives int.MaxValue without printing
                                // anything.
                                resultcode = int.MaxValue;
                            }
                            break;
                        case "-s":
                        case "-speedoptimizer":
                            // Only the exact tokens "1" and "0" are accepted, with exactly two
                            // tokens, so "-s 1 xml" prints the argument message.
                            if ((argStrings.Count() == 2 && argStrings[1].Equals("1")))
                            {
                                TuningInfo tuningLibrary = new TuningInfo();
                                ProfileInfo profileLibrary = new ProfileInfo();
                                // The profile list is fetched before the speed optimizer is
                                // switched; the list itself is not used afterwards.
                                profileLibrary.GetAvailableProfiles();
                                TurnOnSpeedOptimizer(tuningLibrary);
                            }
                            else if ((argStrings.Count() == 2 && argStrings[1].Equals("0")))
                            {
                                TuningInfo tuningLibrary = new TuningInfo();
                                ProfileInfo profileLibrary = new ProfileInfo();
                                profileLibrary.GetAvailableProfiles();
                                TurnOffSpeedOptimizer(tuningLibrary);
                            }
                            else
                            {
                                // This message goes to the console only and the exit code stays as
                                // passed in.
                                Console.WriteLine("Insufficient or invalid arguments");
                            }
                            break;
                        case "-m":
                        case "-monitor":
                            if ((argStrings.Count() == 3) && (argStrings[1].ToLower().Equals("-id")))
                            {
                                // The id is lowered before use; for a numeric id this changes
                                // nothing, and the raw token also becomes part of the output file
                                // name.
                                DumpMonitorControlInfo(argStrings[2].ToLower());
                            }
                            else
                            {
                                Console.WriteLine("insufficient arguments/Invalid arguments");
                                // Same file as the -t error branch, overwritten on each call.
                                using (StreamWriter sw = new StreamWriter(@"C:\XTU_xmlFiles\Info.txt"))
                                {
                                    sw.WriteLine("insufficient arguments/Invalid arguments");
                                }
                            }

                            break;
                        case "-h":
                        case "-help":
                        case "help":
                            DisplayHelpOptions();
                            break;

                    }
                }
                else
                {
                    resultcode = int.MaxValue;
                }
            }
            catch (Exception)
            {
                // Catches everything not handled deeper, including Convert failures from
                // SetTuningControlInfo and the monitor lookup, and IO errors. Nothing is printed,
                // and files opened in using blocks are still closed.
                resultcode = int.MaxValue;
            }

        }

        /// <summary>
        /// Writes the usage text to the console and to Help.txt, which is overwritten each time.
        /// The two texts are separate literals and differ: the file copy leaves out the -s entry
        /// and the note about info.txt.
        /// </summary>
        private void DisplayHelpOptions()
        {
            Console.WriteLine("\n************** XtuCLI Command Line Usage *****************\n");
            Console.WriteLine("XtuCLI.exe -i/-t/-m/-s/-h <options>\n");
            Console.WriteLine("-h / -help : Help information will be available on console and info.txt");
            Console.WriteLine("-i/ -info: information");
            Console.WriteLine("\t <options> can be system, tuning, monitoring, all");
            Console.WriteLine("\t Example: XtuCLI.exe -i all \n\t Gives you the information about system, available controls, monitors in the system on console and will be available on system.txt,tuning.txt,monitoring.txt respectively You can use controls and monitor id's for further usage of XtuCLI.exe\n");
            Console.WriteLine("-s/ -speedoptimizer: Turns Intel Speed Optimizer On or Off if feature is supported on this platform.");
            Console.WriteLine("\t Example 1: XtuCLI.exe -s 1 \n\t this will turn Intel Speed Optimizer On and save current state if system was optimized.\n\t Example 2: XtuCLI.exe -s 0 \n\t this will restore system back to the state it was before Intel Speed Optimizer was Turned On \n");
            Console.WriteLine("-t/ -tune: tune the controls available in the system");
            Console.WriteLine("\t Example 1: XtuCLI.exe -t -id 29 -v 33 \n\t This will tune the control \"1 Avtive Core\" control to the value 33. Get the available controls Id details using -i options");
            Console.WriteLine("\t Example 2: XtuCLI.exe -t -id 29 -> This will get the control name and active value of control id 29\n");
            Console.WriteLine("-m/ -monitor: Gets the Monitor information on console and text file. use -i to get available monitor id's in the system.");
            Console.WriteLine("\t Example: XtuCLI.exe -m -id 6 \n\t this will get the monitor name \"Processor Graphics Frequency\" and the current value.\n and output will be get written to info.txt");
            Console.WriteLine("XtuCLI.exe -i/-t/-m xml <options>\n");
            Console.WriteLine("\t Example 1: XtuCLI.exe -i system xml  Creates an xml file with name System.xml which contains all the systeminfo details in XTU_xmlFiles in C folder.");
            Console.WriteLine("\t Example 1: XtuCLI.exe -i tuning xml  Creates an xml file with name Tuning.xml which contains all the tuning information details of controls in XTU_xmlFiles in C folder.");
            Console.WriteLine("\t Example 1: XtuCLI.exe -i monitoring xml  Creates an xml file with name Monitor.xml which contains all the monitor details in XTU_xmlFiles in C folder.");

            using (StreamWriter sw = new StreamWriter(@"C:\XTU_xmlFiles\Help.txt"))
            {
                sw.WriteLine("\n************** XtuCLI Command Line Usage *****************\n");
                sw.WriteLine("XtuCLI.exe -i/-t/-m/-h <options>\n");
                sw.WriteLine("-h / -help : Help information will be available on console and C:\\XTU_xmlFiles\\Help.txt");
                sw.WriteLine("-i/ -info: information");
                sw.WriteLine("\t <options> can be system, tuning, monitoring, all");
                sw.WriteLine("\t Example: XtuCLI.exe -i all \n\t Gives you the information about system, available controls, monitors in the system on console and will be available on system.txt,tuning.txt,monitoring.txt respectively. You can use controls and monitor id's for further usage of XtuCLI.exe\n");
                sw.WriteLine("-t/ -tune: tune the controls available in the system");
                sw.WriteLine("\t Example 1: XtuCLI.exe -t -id 29 -v 33 \n\t This will tune the control \"1 Avtive Core\" control to the value 33. Get the available controls Id details using -i options");
                sw.WriteLine("\t Example 2: XtuCLI.exe -t -id 29 -> This will get the control name and active value of control id 29\n");
                sw.WriteLine("-m/ -monitor: Gets the Monitor information on console and text file. use -i to get available monitor id's in the system.");
                sw.WriteLine("\t Example: XtuCLI.exe -m -id 6 \n\t this will get the monitor name \"Processor Graphics Frequency\" and the current value.\n");
                sw.WriteLine("XtuCLI.exe -i/-t/-m xml <options>\n");
                sw.WriteLine("\t Example 1: XtuCLI.exe -i system xml  Creates an xml file with name System.xml which contains all the systeminfo details in XTU_xmlFiles in C folder.");
                sw.WriteLine("\t Example 1: XtuCLI.exe -i tuning xml  Creates an xml file with name Tuning.xml which contains all the tuning information details of controls in XTU_xmlFiles in C folder.");
                sw.WriteLine("\t Example 1: XtuCLI.exe -i monitoring xml  Creates an xml file with name Monitor.xml which contains all the monitor details in XTU_xmlFiles in C folder.");
            }
        }

        /// <summary>
        /// Lists every system-information entry as ID and data pairs, either as System.xml or as
        /// console lines mirrored into System.txt.
        /// </summary>
        private void DumpServiceInfo()
        {
            ServiceInfo serviceInfo = new ServiceInfo();
            serviceInfo.GetServiceInfoList();
            if (createXMLflag)  //Flag to create xml file instead of text file
            {
                // XmlWriter.Create replaces any existing System.xml. The layout is a SystemInfo
                // root with one "Sytem" element per entry, each holding ID and Data children;
                // anything parsing the file must use these names as written.
                using (XmlWriter writer = XmlWriter.Create(@"C:\XTU_xmlFiles\System.xml"))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("SystemInfo");
                    foreach (ServiceInfoData item in serviceInfo.GetServiceInfoList())
                    {
                        writer.WriteStartElement("Sytem");
                        writer.WriteElementString("ID", item.Id);
                        writer.WriteElementString("Data", item.Data);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            else
            {
                // The banner goes to the console before the file is opened, so the banner still
                // shows even if opening the file throws.
                Console.WriteLine("\n************ System Information *****************\n");
                using (StreamWriter outputFile = new StreamWriter(@"C:\XTU_xmlFiles\System.txt"))
                {
                    outputFile.WriteLine("\n************ System Information *****************\n");
                    foreach (ServiceInfoData item in serviceInfo.GetServiceInfoList())
                    {
                        // Each entry is written as "Id:Data" with no padding, identically to the
                        // console and the file.
                        Console.WriteLine(item.Id + ":" + item.Data);
                        outputFile.WriteLine(item.Id + ":" + item.Data);
                    }
                }
            }
        }

        /// <summary>
        /// Acts on the state reported by GetSpeedOptimizerState. OPTIMIZED only prints a notice,
        /// NOT_OPTIMIZED triggers the switch-on, and any other state is reported with its code.
        /// </summary>
        private void TurnOnSpeedOptimizer(TuningInfo tuningLibrary)
        {
            bool systemSupportsOptimizer = tuningLibrary.IsIntelSpeedOptimizerSupported();
            if (!systemSupportsOptimizer)
            {
                Console.WriteLine("Intel Speed Optimizer is not supported or enabled on this System");
            }
            else
            {
                IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT result = tuningLibrary.GetSpeedOptimizerState();
                if (result == IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT.OPTIMIZED)
                {
                    Console.WriteLine("System is Already Optimized with Intel Speed Optimizer values!");
                }
                else if (result == IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT.NOT_OPTIMIZED)
                {
                    // result is reused to hold the outcome of the set call, and only OK counts as
                    // success.
                    result = tuningLibrary.SetSpeedOptimizerState(true);
                    if (result == IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT.OK)
                    {
                        Console.WriteLine("System successfully optimized with Intel Speed Optimizer values. The current state has been saved and will be restored when Intel Speed Optimizer is turned off.");
                    }
                    else
                    {
                        Console.WriteLine("Could not enable Intel Speed Optimizer. Return Code : {0}", result.ToString());
                    }
                }
                else
                {
                    Console.WriteLine("Could not enable Intel Speed Optimizer. Return Code : {0}. Make sure that you have an unlocked processor and that overclocking is enabled.", result.ToString());
                }
            }

        }
        /// <summary>
        /// Mirror of TurnOnSpeedOptimizer. NOT_OPTIMIZED means there is nothing to undo; every
        /// other state, including ones the on-path treats as errors, attempts a switch-off.
        /// </summary>
        private void TurnOffSpeedOptimizer(TuningInfo tuningLibrary)
        {
            bool systemSupportsOptimizer = tuningLibrary.IsIntelSpeedOptimizerSupported();
            if (!systemSupportsOptimizer)
            {
                Console.WriteLine("Intel Speed Optimizer is not supported or enabled on this System");
            }
            else
            {
                IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT result = tuningLibrary.GetSpeedOptimizerState();
                if (result == IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT.NOT_OPTIMIZED)
                {
                    Console.WriteLine("Intel Speed Optimizer is already OFF");
                }
                else
                {
                    result = tuningLibrary.SetSpeedOptimizerState(false);
                    if (result == IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT.OK)
                    {
                        Console.WriteLine("Successfully disabled Intel Speed Optimizer. Restored system back to state it was before Intel Speed Optimizer was Turned On.");
                    }
                    else if (result == IntelOverclockingSDK.Common.Constants.SPEED_OPTIMIZER_RESULT.ALREADY_DISABLED)
                    {
                        Console.WriteLine("Intel Speed Optimizer is already OFF");
                    }
                    else
                    {
                        Console.WriteLine("Failed to turn OFF Intel Speed Optimizer. Return code : {0}", result.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Lists every available control either as Tuning.xml or as aligned rows on the console and
        /// in Tuning.txt, using the same Min, Max and Multiplier derivation as the single-control
        /// dump.
        /// </summary>
        private void DumpTuningControlInfo()
        {
            TuningInfo tuningLibrary = new TuningInfo();
            if (createXMLflag)   //Flag to create xml file instead of text file
            {
                using (XmlWriter writer = XmlWriter.Create(@"C:\XTU_xmlFiles\Tuning.xml"))
                {
                    writer.WriteStartDocument();
                    // The root and each per-control element are both named TuningInfo, so the
                    // controls appear as TuningInfo elements nested inside a TuningInfo root.
                    writer.WriteStartElement("TuningInfo");
                    foreach (ClientTuningControl tc in tuningLibrary.GetAvailableControls())
                    {
                        writer.WriteStartElement("TuningInfo");
                        writer.WriteElementString("ID", tc.Id.ToString());
                        writer.WriteElementString("Name", tc.Name);
                        writer.WriteElementString("Data", tc.ActiveValue.ToString() + " " + tc.Units);
                        // Min and Max are the first and last entries of the supported-value list,
                        // taken by position rather than computed. An empty list yields the element
                        // type's default for both.
                        writer.WriteElementString("Min", (tc.SupportedValues.FirstOrDefault()).ToString());
                        writer.WriteElementString("Max", (tc.SupportedValues.LastOrDefault()).ToString());
                        // The step is the difference between the first two supported values. For
                        // example, [8, 9, 10 … 50] gives 1. A list with one entry, or none, puts a
                        // text message with the item count in this field instead.
                        writer.WriteElementString("Multiplier", (tc.SupportedValues.Count > 1) ? (tc.SupportedValues[1] - tc.SupportedValues[0]).ToString() : "Less item in Supported value list. Item Count - " + tc.SupportedValues.Count.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            else
            {
                // In text mode the banner goes only to the file and no header row is printed. The
                // console and file each receive one padded row per control.
                using (StreamWriter outputFile = new StreamWriter(@"C:\XTU_xmlFiles\Tuning.txt"))
                {
                    outputFile.WriteLine("\n************ Tuning Information *****************\n");
                    foreach (ClientTuningControl tc in tuningLibrary.GetAvailableControls())
                    {
                        // The seven columns are id, name, value with unit, min, max, step and item
                        // count. Negative widths left-align, and longer values push later columns
                        // right rather than being cut.
                        Console.WriteLine("{0,-12} {1,-30} {2,-10} {3,-10} {4,-10} {5,-10} {6,-10}\n", tc.Id, tc.Name, (tc.ActiveValue + tc.Units), (tc.SupportedValues.FirstOrDefault()).ToString(), (tc.SupportedValues.LastOrDefault()).ToString(), (tc.SupportedValues.Count > 1) ? (tc.SupportedValues[1] - tc.SupportedValues[0]).ToString() : "Less item in Supported value list. Item Count - " + tc.SupportedValues.Count.ToString(), (tc.SupportedValues.Count).ToString());
                        outputFile.WriteLine("{0,-12} {1,-30} {2,-10} {3,-10} {4,-10} {5,-10} {6,-10}\n", tc.Id, tc.Name, (tc.ActiveValue + tc.Units), (tc.SupportedValues.FirstOrDefault()).ToString(), (tc.SupportedValues.LastOrDefault()).ToString(), (tc.SupportedValues.Count > 1) ? (tc.SupportedValues[1] - tc.SupportedValues[0]).ToString() : "Less item in Supported value list. Item Count - " + tc.SupportedValues.Count.ToString(), (tc.SupportedValues.Count).ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Prints one control's header and data rows to the console and to Control&lt;id&gt;.txt.
        /// An id that fails to convert or is not found produces "Invalid Id" in both places
        /// instead.
        /// </summary>
        private void DumpTuningControlInfo(string controlId)
        {


            // The file is opened before the lookup, so an invalid id still leaves a
            // Control<id>.txt containing "Invalid Id". The raw id text becomes part of the file
            // name.
            using (StreamWriter outputFile = new StreamWriter(@"C:\XTU_xmlFiles\Control" + controlId + ".txt"))
            {


                try
                {
                    TuningInfo tuningLibrary = new TuningInfo();
                    ClientTuningControl tc = tuningLibrary.GetClientTuningControl(Convert.ToUInt32(controlId));
                    Console.WriteLine();
                    Console.WriteLine("{0,-12} {1,-30} {2,-10} {3,-10} {4,-10} {5,-10} {6,-10}\n", id, name, unit, min, max, multipliers, supportedValueCount);
                    Console.WriteLine("{0,-12} {1,-30} {2,-10} {3,-10} {4,-10} {5,-10} {6,-10}\n", tc.Id, tc.Name, (tc.ActiveValue + tc.Units), (tc.SupportedValues.FirstOrDefault()).ToString(), (tc.SupportedValues.LastOrDefault()).ToString(), (tc.SupportedValues.Count > 1) ? (tc.SupportedValues[1] - tc.SupportedValues[0]).ToString() : "Less item in Supported value list. Item Count - " + tc.SupportedValues.Count.ToString(), (tc.SupportedValues.Count).ToString());
                    outputFile.WriteLine();
                    outputFile.WriteLine("{0,-12} {1,-30} {2,-10} {3,-10} {4,-10} {5,-10} {6,-10}\n", id, name, unit, min, max, multipliers, supportedValueCount);
                    outputFile.WriteLine("{0,-12} {1,-30} {2,-10} {3,-10} {4,-10} {5,-10} {6,-10}\n", tc.Id, tc.Name, (tc.ActiveValue + tc.Units), (tc.SupportedValues.FirstOrDefault()).ToString(), (tc.SupportedValues.LastOrDefault()).ToString(), (tc.SupportedValues.Count > 1) ? (tc.SupportedValues[1] - tc.SupportedValues[0]).ToString() : "Less item in Supported value list. Item Count - " + tc.SupportedValues.Count.ToString(), (tc.SupportedValues.Count).ToString());
                }
                catch (Exception)
                {
                    Console.WriteLine("Invalid Id");
                    outputFile.WriteLine("Invalid Id");
                }

            }
        }

        /// <summary>
        /// Applies one value to one control and records success or failure to the console and to
        /// Control&lt;id&gt;.txt.
        /// </summary>
        private void SetTuningControlInfo(string controlId, string value)
        {
            TuningInfo tuningLibrary = new TuningInfo();
            ProfileInfo profileLibrary = new ProfileInfo();
            profileLibrary.GetAvailableProfiles();
            // The file is created before the id and value are converted. Because there is no try
            // here, a conversion error leaves that file empty and propagates to the constructor's
            // catch, giving exit code int.MaxValue.
            using (StreamWriter outputFile = new StreamWriter(@"C:\XTU_xmlFiles\Control" + controlId + ".txt"))
            {
                // Tune reports success as a bool. The value is parsed with Convert.ToDecimal under
                // the current culture, so the decimal separator follows the system locale.
                if (tuningLibrary.Tune(Convert.ToUInt32(controlId), Convert.ToDecimal(value), false))
                {
                    Console.WriteLine("\n **** Tune Successful ****");
                    outputFile.WriteLine("\n     Tune Successful     ");
                }
                else
                {
                    Console.WriteLine(" **** Tune Unsuccessful ****");
                    outputFile.WriteLine(" **** Tune Unsuccessful ****");
                }
            }
        }


        /// <summary>
        /// Lists every monitor with its current reading, either as Monitor.xml or as aligned rows
        /// on the console and in Monitor.txt.
        /// </summary>
        private void DumpMonitorControlInfo()
        {
            if (createXMLflag) //Flag to create xml file instead of text file
            {
                MonitorInfo MonitorLibrary = new MonitorInfo();
                using (XmlWriter writer = XmlWriter.Create(@"C:\XTU_xmlFiles\Monitor.xml"))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("MonitorInfo");
                    foreach (Intel.Overclocking.SDK.Monitoring.ClientMonitor monitor in MonitorLibrary.GetAvailableMonitors())
                    {
                        writer.WriteStartElement("Monitor");
                        writer.WriteElementString("ID", monitor.Id.ToString());
                        writer.WriteElementString("Name", monitor.Name);
                        // In XML the reading and unit are joined with a space; the text rows below
                        // join them with none.
                        writer.WriteElementString("Data", MonitorLibrary.GetMonitorValue(monitor.Id) + " " + monitor.Units);
                        writer.WriteEndElement();

                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            else
            {
                using (StreamWriter outputFile = new StreamWriter(@"C:\XTU_xmlFiles\Monitor.txt"))
                {
                    Console.WriteLine("\n************ Monitoring Information *****************\n");
                    outputFile.WriteLine("\n************ Monitoring Information *****************\n");
                    // The header row reuses the shared column labels with widths 12, 30 and 4,
                    // matching the data rows printed below.
                    Console.WriteLine("{0,-12} {1,-30} {2,-4}\n", id, name, unit);
                    outputFile.WriteLine("{0,-12} {1,-30} {2,-4}\n", id, name, unit);
                    MonitorInfo MonitorLibrary = new MonitorInfo();
                    List<Intel.Overclocking.SDK.Monitoring.ClientMonitor> monitorInfo = MonitorLibrary.GetAvailableMonitors();
                    foreach (Intel.Overclocking.SDK.Monitoring.ClientMonitor monitor in monitorInfo)
                    {
                        // GetMonitorValue is called separately for the console row and the file
                        // row, so each row takes its own reading.
                        Console.WriteLine("{0,-12} {1,-30} {2,-4}", monitor.Id, monitor.Name, MonitorLibrary.GetMonitorValue(monitor.Id) + monitor.Units);
                        outputFile.WriteLine("{0,-12} {1,-30} {2,-4}", monitor.Id, monitor.Name, MonitorLibrary.GetMonitorValue(monitor.Id) + monitor.Units);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the first monitor whose id matches and writes it to Monitor&lt;id&gt;.txt; if
        /// none matches, both outputs get "Invalid Id".
        /// </summary>
        private void DumpMonitorControlInfo(string monitorId)
        {
            MonitorInfo MonitorLibrary = new MonitorInfo();
            using (StreamWriter outputFile = new StreamWriter(@"C:\XTU_xmlFiles\Monitor" + monitorId + ".txt"))
            {
                // The conversion runs inside the filter for each monitor, so a non-numeric id
                // throws on the first comparison and escapes to the constructor's catch. With no
                // monitors at all, the filter never converts and the result is "Invalid Id".
                foreach (Intel.Overclocking.SDK.Monitoring.ClientMonitor monitor in MonitorLibrary.GetAvailableMonitors().Where(monitor => monitor.Id == Convert.ToUInt32(monitorId)))
                {
                    Console.WriteLine();
                    Console.WriteLine("{0,-12} {1,-30} {2,-4}\n", id, name, unit);
                    Console.WriteLine("{0,-12} {1,-30} {2,-4}\n", monitor.Id, monitor.Name, MonitorLibrary.GetMonitorValue(monitor.Id) + monitor.Units);
                    outputFile.WriteLine("{0,-12} {1,-30} {2,-4}\n", id, name, unit);
                    outputFile.WriteLine("{0,-12} {1,-30} {2,-4}\n", monitor.Id, monitor.Name, MonitorLibrary.GetMonitorValue(monitor.Id) + monitor.Units);
                    // Returning after the first match skips the "Invalid Id" lines and ignores any
                    // later monitor with the same id; the using block still closes the file.
                    return;
                }
                // Reached only when the filter produced no monitor.
                Console.WriteLine("Invalid Id");
                outputFile.WriteLine("Invalid Id");

            }
        }
    }
}
