/*
 * Reads and writes registry values and subkeys under three roots: the current user hive, and the
 * local machine hive opened in its 32-bit and 64-bit views. It also runs the reg command-line tool
 * to save a key to a hive file or restore it from one. Keys are reached through OpenKey, which
 * gets the root from GetBaseKey and maps the RootKey to a hive and view. Failures are not thrown
 * to callers; they are recorded in shared static fields exposed by ErrorOcurred, ErrorNumber and
 * ErrorMessage. Most calls reset that state as they start, so it must be read right after the call
 * of interest. Text from GetStringFromKey can be turned back into value kinds with
 * GetValueKindFromString.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace PrepareForGame
{
    partial class RegistryHelper
    {
        /// <summary>
        /// Error state shared by every caller of this static class; it describes only the latest
        /// operation since the last ResetError.
        /// </summary>
        static private Boolean bErrorOcurred = false;
        static private Int32 nError = 0;
        static private String sError = String.Empty;

        private const String CHAR_COMMA  = ",";
        private const String CHAR_PIPE   = "|";
        private const String CHAR_CARET  = "^";
        private const String CHAR_SPACE  = " ";
        private const String CHAR_BACKSLASH = "\\";
        private const String CHAR_QUOTE = "\"";

        /// <summary>
        /// These match RegistryValueKind member names, so kinds printed by GetStringFromKey map
        /// back through GetValueKindFromString.
        /// </summary>
        private const String STRING_WORD_CAMEL = "Word";
        private const String STRING_BINARY = "Binary";
        private const String STRING_DWORD = "DWord";
        private const String STRING_EXPANDSTRING = "ExpandString";
        private const String STRING_MULTISTRING = "MultiString";
        private const String STRING_NONE = "None";
        private const String STRING_QWORD = "QWord";
        private const String STRING_STRING = "String";
        private const String STRING_UNKNOWN = "Unknown";

        /// <summary>
        /// Tokens assembled by ExecuteRegCommand into the reg tool's command line.
        /// </summary>
        private const String STRING_REG = "reg";
        private const String STRING_SAVE = "save";
        private const String STRING_RESTORE = "restore";
        private const String STRING_HKCU = "HKCU";
        private const String STRING_HKLM = "HKLM";
        private const String STRING_WOW = "Wow";
        private const String STRING_REG_64 = "/reg:64";
        private const String STRING_REG_32 = "/reg:32";
        private const String STRING_REG_FORCE_OVERWRITE = "/y";

        /// <summary>
        /// Returns null in two cases: a missing subkey gives null with ErrorOcurred false, while an
        /// exception such as refused access gives null with the error recorded. SetValue relies on
        /// telling these apart.
        /// </summary>
        private static RegistryKey OpenKey(RootKey Key, String SubKey, Boolean ReadOnly = true)
        {
            ResetError();
            RegistryKey baseKey = GetBaseKey(Key);
            try
            {
                // The second argument asks for write access, so ReadOnly false opens the key
                // writable.
                baseKey = baseKey.OpenSubKey(SubKey, !ReadOnly);
            }
            catch (Exception Error)
            {
                baseKey = null;
                SetError(Error);
            }
            return baseKey;
        }

        /// <summary>
        /// Builds name|kind|data entries joined by carets. For example, value A as String "x" and
        /// value B as DWord 1 give "A|String|x^B|DWord|1".
        /// </summary>
        public static String GetStringFromKey(RootKey Key, String Subkey)
        {
            ResetError();
            String sOutput = String.Empty;
            RegistryKey opened = OpenKey(Key, Subkey, true);
            if ((opened != null) && (opened.ValueCount > 0))
            {
                foreach (String value in opened.GetValueNames())
                {
                    try
                    {
                        sOutput += value + CHAR_PIPE + opened.GetValueKind(value) + CHAR_PIPE + opened.GetValue(value) + CHAR_CARET;
                    }
                    catch (Exception Error)
                    {
                        // A value that cannot be read is skipped; the loop goes on and the error
                        // kept is the last one.
                        SetError(Error);
                    }
                }
                // Drops the caret left after the final entry.
                sOutput = sOutput.Substring(0, sOutput.Length - 1);
            }
            if (opened != null) opened.Close();
            return sOutput;
        }

        /// <summary>
        /// A missing key and an empty key both give 0. Only an exception while opening sets
        /// ErrorOcurred.
        /// </summary>
        public static int GetValueCount(RootKey Key, String Subkey)
        {
            int iOutput = 0;
            RegistryKey opened = OpenKey(Key, Subkey, true);
            if (opened != null)
            {
                iOutput = opened.ValueCount;
                opened.Close();
            }
            return iOutput;
        }

        /// <summary>
        /// Falls back to creating the subkey when it cannot be opened. The caller must close the
        /// returned key.
        /// </summary>
        private static RegistryKey GetOpenedKey(RootKey Key, String SubKey, Boolean ReadOnly = true)
        {
            RegistryKey opened = OpenKey(Key, SubKey, ReadOnly);
            if (opened == null)
            {
                opened = GetBaseKey(Key).CreateSubKey(SubKey);
            }
            return opened;
        }

        /// <summary>
        /// Returns the value's ToString text, or an empty string when the key or the value is
        /// absent.
        /// </summary>
        public static String GetValue(RootKey Key, String Subkey, String Value)
        {
            ResetError();
            String sOutput = String.Empty;
            RegistryKey opened = OpenKey(Key, Subkey, true);
            if ((opened != null) && (opened.GetValue(Value) != null))
            {
                sOutput = opened.GetValue(Value).ToString();
            }
            else
            {
                // This marks a missing key or value as an error but leaves ErrorNumber at 0 and
                // ErrorMessage empty.
                bErrorOcurred = true;
            }
            if (opened != null) opened.Close();
            return sOutput;
        }

        /// <summary>
        /// Returns value names only; an unopenable key gives an empty array with ErrorOcurred set.
        /// </summary>
        public static String[] GetValues(RootKey Key, String Subkey)
        {
            ResetError();
            String[] aOutput = new String[0];
            RegistryKey opened = OpenKey(Key, Subkey, true);
            if (opened != null)
            {
                aOutput = opened.GetValueNames();
                opened.Close();
            }
            else
            {
                bErrorOcurred = true;
            }
            return aOutput;
        }

        /// <summary>
        /// Creates the subkey if needed so SetValue finds it, then reports success by checking
        /// afresh that the value now exists.
        /// </summary>
        public static Boolean CreateValue(RootKey Key, String Subkey, String ValueName, RegistryValueKind ValueKind, String Value)
        {
            RegistryKey baseKey = GetBaseKey(Key);
            if (!SubkeyExists(Key, Subkey))
            {
                baseKey = baseKey.CreateSubKey(Subkey);
            }
            SetValue(Key, Subkey, ValueName, ValueKind, Value);
            return ValueExists(Key, Subkey, ValueName);
        }

        /// <summary>
        /// Opens and closes the key just to test it. The error state afterwards is OpenKey's, so an
        /// access failure also reads as false.
        /// </summary>
        public static Boolean SubkeyExists(RootKey Key, String Subkey)
        {
            RegistryKey opened = OpenKey(Key, Subkey, true);
            if (opened != null) opened.Close();
            return opened != null;
        }

        /// <summary>
        /// The result comes from a final existence check, so it is true also when the key already
        /// existed.
        /// </summary>
        public static Boolean CreateSubkey(RootKey Key, String Subkey)
        {
            if (!SubkeyExists(Key, Subkey))
            {
                RegistryKey baseKey = GetBaseKey(Key);
                // GetBaseKey resets the error state and sets it only on exception, so this tests
                // whether the root could be opened.
                if (!bErrorOcurred)//base key not null
                {
                    ResetError();
                    try
                    {
                        baseKey = baseKey.CreateSubKey(Subkey);
                    }
                    catch (Exception Error)
                    {
                        SetError(Error);
                    }
                }
            }
            return SubkeyExists(Key, Subkey);
        }

        public static String[] GetSubkeys(RootKey Key, String Subkey)
        {
            // A missing key gives an empty array and sets ErrorOcurred, as GetValues does.
            String[] aOutput = new String[0];
            RegistryKey opened = OpenKey(Key, Subkey, true);
            if (opened != null)
            {
                aOutput = opened.GetSubKeyNames();
                opened.Close();
            }
            else
            {
                bErrorOcurred = true;
            }
            return aOutput;
        }

        /// <summary>
        /// Checks the subkey first, so a missing key gives false without reading any value.
        /// </summary>
        public static Boolean ValueExists(RootKey Key, String Subkey, String Value)
        {
            Boolean bExists = false;
            bExists = SubkeyExists(Key, Subkey);
            if (bExists)
            {
                RegistryKey opened = OpenKey(Key, Subkey, true);
                bExists = opened.GetValue(Value) != null;
                opened.Close();
            }
            return bExists;
        }

        /// <summary>
        /// Deletes every value but leaves the key and its subkeys in place. A failing delete does
        /// not stop the loop.
        /// </summary>
        public static void RemoveValuesFromKey(RootKey Key, String SubKey)
        {
            ResetError();
            RegistryKey toDelete = OpenKey(Key, SubKey, false);
            if (toDelete != null)
            {
                foreach (String value in toDelete.GetValueNames())
                {
                    try
                    {
                        toDelete.DeleteValue(value);
                    }
                    catch (Exception Error)
                    {
                        SetError(Error);
                    }
                }
                toDelete.Close();
            }
        }

        public static void SetValue(RootKey Key, String SubKey, String ValueName, RegistryValueKind ValueKind, String Value)
        {
            // A missing key is created through CreateValue. A key refused for writing keeps
            // OpenKey's error and is not written.
            RegistryKey opened = OpenKey(Key, SubKey, false);
            if (opened == null)
            {
                if (!bErrorOcurred)
                {
                    CreateValue(Key, SubKey, ValueName, ValueKind, Value);
                }
            }
            else
            {
                // Value is stored as given, with ValueKind naming the registry type to write.
                opened.SetValue(ValueName, Value, ValueKind);
                opened.Close();
            }
        }

        /// <summary>
        /// Copies each value with its original kind into the destination key, creating that key
        /// when needed. It returns true when the source is missing or has no values.
        /// </summary>
        public static Boolean CopyValues(RootKey SourceKey, String SourceSubkey, RootKey DestKey, String DestSubkey)
        {
            ResetError();
            Boolean bResult = true;
            if (SubkeyExists(SourceKey, SourceSubkey))
            {
                RegistryKey SourceOpen = OpenKey(SourceKey, SourceSubkey, true);
                if (SourceOpen.ValueCount > 0)
                {
                    RegistryKey DestOpen = GetOpenedKey(DestKey, DestSubkey, false);
                    Boolean bErrorInValues = false;
                    foreach (String value in SourceOpen.GetValueNames())
                    {
                        try
                        {
                            // Values copied before a failure stay in the destination.
                            DestOpen.SetValue(value, SourceOpen.GetValue(value), SourceOpen.GetValueKind(value));
                        }
                        catch (Exception Error)
                        {
                            SetError(Error);
                            bErrorInValues = true;
                        }
                        // Stops at the first failing value and returns false.
                        if (bErrorInValues)
                        {
                            bResult = !bErrorInValues;
                            break;
                        }
                    }
                    DestOpen.Close();
                }
                SourceOpen.Close();
            }
            return bResult;
        }

        /// <summary>
        /// Runs reg save with /y, so an existing hive file is overwritten.
        /// </summary>
        public static void BackupRegistryKey(RootKey Key, String Subkey, String HiveFilename)
        {
            ExecuteRegCommand(RegCommand.Save, Key, Subkey, HiveFilename);
        }

        /// <summary>
        /// Runs reg restore, loading the hive file over the existing key.
        /// </summary>
        public static void RestoreRegistryKey(RootKey Key, String Subkey, String HiveFilename)
        {
            ExecuteRegCommand(RegCommand.Restore, Key, Subkey, HiveFilename);
        }

        /// <summary>
        /// Builds, for example, save "HKLM\Software\X" "backup.hiv" /y /reg:32 for LocalMachine. A
        /// CurrentUser key gets no view switch.
        /// </summary>
        private static void ExecuteRegCommand(RegCommand Command, RootKey Key, String Subkey, String HiveFilename)
        {
            String sForceOverwrite = String.Empty;
            Process regProcess = new Process();
            ProcessStartInfo regProcessStartInfo = new ProcessStartInfo();
            regProcessStartInfo.WindowStyle = ProcessWindowStyle.Hidden; //So no window must open
            regProcessStartInfo.FileName = STRING_REG; //reg command
            switch (Command)
            {
                case RegCommand.Save:
                    regProcessStartInfo.Arguments = STRING_SAVE;
                    sForceOverwrite = CHAR_SPACE + STRING_REG_FORCE_OVERWRITE;
                    break;
                case RegCommand.Restore:
                    regProcessStartInfo.Arguments = STRING_RESTORE;
                    sForceOverwrite = String.Empty;
                    break;
            }
            // Both paths are quoted so spaces in a subkey or file name stay in one argument.
            regProcessStartInfo.Arguments += CHAR_SPACE + QuoteArgument(GetRootKeyAcronym(Key) + CHAR_BACKSLASH + Subkey) + CHAR_SPACE + QuoteArgument(HiveFilename) + sForceOverwrite;
            // These switches select the same registry view that GetBaseKey uses for each root,
            // because GetRootKeyAcronym gives HKLM for both.
            switch (Key)
            {
                case RootKey.LocalMachine:
                    regProcessStartInfo.Arguments += CHAR_SPACE + STRING_REG_32; //it is important so the reg command doesn't get confused
                    break;
                case RootKey.LocalMachineWow:
                    regProcessStartInfo.Arguments += CHAR_SPACE + STRING_REG_64; //same as above
                    break;
            }
            regProcess.StartInfo = regProcessStartInfo;
            // reg is waited on, so the hive file or restored key is complete when this returns, and
            // a failing exit code is left in the error state.
            ResetError();
            regProcess.Start();
            regProcess.WaitForExit();
            if (regProcess.ExitCode != 0)
            {
                // Failure is reported through the exit code in ErrorNumber; ErrorMessage stays
                // empty.
                bErrorOcurred = true; nError = regProcess.ExitCode;
            }
            regProcess.Dispose();
        }

        /// <summary>
        /// Strips any embedded quotes and wraps the result, so ab"c becomes "abc"; null becomes "".
        /// </summary>
        private static String QuoteArgument(String Argument)
        {
            return CHAR_QUOTE + (Argument ?? String.Empty).Replace(CHAR_QUOTE, String.Empty) + CHAR_QUOTE;
        }

        /// <summary>
        /// Source values are removed only after a full successful copy. The source subkey itself is
        /// kept.
        /// </summary>
        public static Boolean MoveValues(RootKey SourceKey, String SourceSubkey, RootKey DestKey, String DestSubkey)
        {
            Boolean bResult = CopyValues(SourceKey, SourceSubkey, DestKey, DestSubkey);
            if (bResult)
            {
                RemoveValuesFromKey(SourceKey, SourceSubkey);
            }
            return bResult;
        }

        /// <summary>
        /// Matching is exact and case-sensitive; any other text, including "Unknown", gives
        /// RegistryValueKind.Unknown.
        /// </summary>
        public static RegistryValueKind GetValueKindFromString(String ValueKind)
        {
            switch (ValueKind)
            {
                case STRING_BINARY: return RegistryValueKind.Binary;
                case STRING_DWORD: return RegistryValueKind.DWord;
                case STRING_EXPANDSTRING: return RegistryValueKind.ExpandString;
                case STRING_MULTISTRING: return RegistryValueKind.MultiString;
                case STRING_NONE: return RegistryValueKind.None;
                case STRING_QWORD: return RegistryValueKind.QWord;
                case STRING_STRING: return RegistryValueKind.String;
                default: return RegistryValueKind.Unknown;
            }
        }

        /// <summary>
        /// LocalMachine maps to the 32-bit view and LocalMachineWow to the 64-bit view. An unlisted
        /// RootKey gives null without setting an error.
        /// </summary>
        private static RegistryKey GetBaseKey(RootKey Key)
        {
            ResetError();
            RegistryKey baseKey;
            try
            {
                switch (Key)
                {
                    case RootKey.CurrentUser:
                        baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                        break;
                    case RootKey.LocalMachine:
                        baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        break;
                    case RootKey.LocalMachineWow:
                        baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        break;
                    default:
                        baseKey = null;
                        break;
                }
            }
            catch (Exception Error)
            {
                baseKey = null;
                SetError(Error);
            }
            return baseKey;
        }

        /// <summary>
        /// Both local machine roots give HKLM; ExecuteRegCommand adds the view switch that tells
        /// them apart.
        /// </summary>
        public static String GetRootKeyAcronym(RootKey Key)
        {
            String sResult = String.Empty;
            switch (Key)
            {
                case RootKey.CurrentUser: sResult = STRING_HKCU; break;
                case RootKey.LocalMachine: sResult = STRING_HKLM; break;
                case RootKey.LocalMachineWow: sResult = STRING_HKLM; break;
                default: break;
            }
            return sResult;
        }

        /// <summary>
        /// The suffix keeps file names for the two local machine views distinct, for example HKLM
        /// and HKLMWow.
        /// </summary>
        public static String GetRootKeyAcronymForFile(RootKey Key)
        {
            String ret = GetRootKeyAcronym(Key);
            if (Key == RootKey.LocalMachineWow) ret += STRING_WOW; //adds the Wow suffix only if is the Wow key
            return ret;
        }

        private static void ResetError()
        {
            bErrorOcurred = false; nError = 0; sError = String.Empty;
        }

        /// <summary>
        /// ErrorNumber receives the exception's HResult.
        /// </summary>
        private static void SetError(Exception Error)
        {
            bErrorOcurred = true; nError = Error.HResult; sError = Error.Message;
        }

        private static void SetError(Errors Error)
        {

        }

        private enum RegCommand
        {
            Save, Restore
        }

        private enum Errors
        {
        }

        public enum RootKey
        {
            CurrentUser, LocalMachine, LocalMachineWow
        }

        /// <summary>
        /// True after the latest resetting call failed, or after a lookup that found no key or
        /// value.
        /// </summary>
        public static Boolean ErrorOcurred
        {
            get { return bErrorOcurred; }
        }

        /// <summary>
        /// Either an exception HResult or the reg tool's exit code, depending on which operation
        /// set it.
        /// </summary>
        public static Int32 ErrorNumber
        {
            get { return nError; }
        }

        public static String ErrorMessage
        {
            get { return sError; }
        }
    }
}
