using System;
using System.Security.Principal;
using System.Security.Claims;
using Microsoft.Win32;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using System.IO;
using System.Reflection;

namespace PrepareForGame
{
  /// <summary>
  /// Console tool driven by a persisted Startup setting. The value 0 shows the interactive menu,
  /// and 1 runs the unattended pass from the logon task. Each run leaves the setting ready for the
  /// next one.
  /// </summary>
  class Program
  {

    #region CONSTANTS

    // Characters
    private const string CHAR_AMPERSAND = "&";
    private const string CHAR_ASTERISK = "*";
    private const string CHAR_BRACKET_SQUARE_OPEN = "[";
    private const string CHAR_BRACKET_SQUARE_CLOSE = "]";
    private const string CHAR_CARET = "^";
    private const string CHAR_COLON = ":";
    private const string CHAR_COMMA = ",";
    private const string CHAR_BACKSLASH = "\\";
    private const string CHAR_DASH = "-";
    private const string CHAR_DOT = ".";
    private const string CHAR_DOUBLEQUOTE = "\"";
    private const string CHAR_EQUAL = "=";
    private const string CHAR_MARK_EXCLAMATION = "!";
    private const string CHAR_MARK_QUESTION = "?";
    private const string CHAR_PIPE = "|";
    private const string CHAR_PLUS = "+";
    private const string CHAR_PARENTHESIS_OPEN = "(";
    private const string CHAR_PARENTHESIS_CLOSE = ")";
    private const string CHAR_SLASH = "/";
    private const string CHAR_SPACE = " ";
    private const string CHAR_UNDERSCORE = "_";


    // Letters
    private const string LETTER_A = "a";
    private const string LETTER_A_UPPER = "A";
    private const string LETTER_C = "c";
    private const string LETTER_C_UPPER = "C";
    private const string LETTER_D = "d";
    private const string LETTER_D_UPPER = "D";
    private const string LETTER_E = "e";
    private const string LETTER_E_UPPER = "E";
    private const string LETTER_F = "f";
    private const string LETTER_H = "h";
    private const string LETTER_H_UPPER = "H";
    private const string LETTER_I = "i";
    private const string LETTER_I_UPPER = "I";
    private const string LETTER_K_UPPER = "K";
    private const string LETTER_M = "m";
    private const string LETTER_M_UPPER = "M";
    private const string LETTER_N = "n";
    private const string LETTER_N_UPPER = "N";
    private const string LETTER_O = "o";
    private const string LETTER_P = "p";
    private const string LETTER_P_UPPER = "P";
    private const string LETTER_R = "r";
    private const string LETTER_R_UPPER = "R";
    private const string LETTER_S = "s";
    private const string LETTER_S_UPPER = "S";
    private const string LETTER_T = "t";
    private const string LETTER_T_UPPER = "T";
    private const string LETTER_U = "u";
    private const string LETTER_U_UPPER = "U";
    private const string LETTER_V = "v";
    private const string LETTER_V_UPPER = "V";
    private const string LETTER_W = "w";
    private const string LETTER_W_UPPER = "W";
    private const string LETTER_Y = "y";
    private const string LETTER_Y_UPPER = "Y";
    private const string LETTER_G_UPPER = "G";

    // Numbers
    private const string NUMBER_ZERO = "0";
    private const string NUMBER_ONE = "1";
    private const string NUMBER_TWO = "2";
    private const string NUMBER_THREE = "3";
    private const string NUMBER_FOUR = "4";
    private const string NUMBER_FIVE = "5";
    private const string NUMBER_SIX = "6";
    private const string NUMBER_SEVEN = "7";
    private const string NUMBER_EIGHT = "8";
    private const string NUMBER_NINE = "9";

    // Strings
    private const string STRING_NEWLINE = "\n";
    private const string STRING_TAB = "\t";
    private const string STRING_ALUE = "alue";
    private const string STRING_ANUAL = "anual";
    private const string STRING_AM = "am";
    private const string STRING_CQUIR = "cquir";
    private const string STRING_CURRENT_VERSION = "CurrentVersion";
    private const string STRING_ELIPSIS = "...";
    private const string STRING_EA = "ea";
    private const string STRING_EAD = "ead";
    private const string STRING_ED = "ed";
    private const string STRING_EGISTRY = "egistry";
    private const string STRING_EMPTY = "";
    private const string STRING_ER = "er";
    private const string STRING_ERSION = "ersion";
    private const string STRING_ERVICE = "ervice";
    private const string STRING_ES = "es";
    private const string STRING_ET = "et";
    private const string STRING_GAM = "Gam";
    private const string STRING_HIV = "HIV";
    private const string STRING_HKCU = "HKCU";
    private const string STRING_HKLM = "HKLM";
    private const string STRING_HTTP = "http";
    private const string STRING_HTTPS = "https";
    private const string STRING_ING = "ing";
    private const string STRING_ION = "ion";
    private const string STRING_ISABLED = "isabled";
    private const string STRING_LOCALMACHINE = "LocalMachine";
    private const string STRING_NT = "NT";
    private const string STRING_OG = "og";
    private const string STRING_OMPUTER = "omputer";
    private const string STRING_ONATE = "onate";
    private const string STRING_ONFIG = "onfig";
    private const string STRING_OP_CAMEL = "Op";
    private const string STRING_ORIGINALISSUER = "OriginalIssuer";
    private const string STRING_ORMAL = "ormal";
    private const string STRING_OT = "ot";
    private const string STRING_OU = "ou";
    private const string STRING_OUNT = "ount";
    private const string STRING_OURCE = "ource";
    private const string STRING_PAYPAL_CAMEL = "PayPal";
    private const string STRING_PPLICATION = "pplication";
    private const string STRING_PR_CAMEL = "Pr";
    private const string STRING_PREPAREFORGAME = "PrepareForGame";
    private const string STRING_SE_CAMEL = "Se";
    private const string STRING_SION = "sion";
    private const string STRING_QUERYSERVICECONFIG = "QueryServiceConfig";
    private const string STRING_REAT = "reat";
    private const string STRING_RITING = "riting";
    private const string STRING_ROCESS = "roces";
    private const string STRING_ROCESSES = "rocess";
    private const string STRING_ROCESSED = "rocesed";
    private const string STRING_ROGRAM = "rogram";
    private const string STRING_RROR = "rror";
    private const string STRING_RY = "ry";
    private const string STRING_SCHTASKS_TASK_NAME = "/tn \"PrepareForGame\"";
    private const string STRING_SCHTASKS_FORCE = "/f";
    private const string STRING_SCHTASKS_RUN_USER = "/ru";
    private const string STRING_SCHTASKS_CREATE_ARGS_ONE = "/create /tn \"PrepareForGame\" /tr \"\\\"";
    private const string STRING_SCHTASKS_CREATE_ARGS_TWO = "PrepareForGame.exe\\\"";
    private const string STRING_SCHTASKS_CREATE_ARGS_THREE = "\" /sc onlogon /rl highest /f";
    private const string STRING_SCHTASKS_DELETE_ARGS = "/delete /tn \"PrepareForGame\" /f";
    private const string STRING_SERVICEHELPER = "ServiceHelper";
    private const string STRING_STARTUP_ITEMS_FROM = "startup items from";
    private const string STRING_SHUTDOWN_ARGS = "-r -t 0";
    private const string STRING_STARTUP = "StartUp";
    private const string STRING_TEM = "tem";
    private const string STRING_TIALIZ = "tializ";
    private const string STRING_TION = "tion";
    private const string STRING_URRENT = "urrent";
    private const string STRING_UTOMATIC = "utomatic";
    private const string STRING_VALUETYPE = "ValueType";
    private const string STRING_WOW = "Wow";
    private const string STRING_XCLU = "xclu";
    private const string STRING_XCLUDED = "xcluded";
    private const string STRING_XCLUSION = "xclusion";
    private const string STRING_YPE = "ype";
    private const string STRING_YE = "ye";

    // Words
    private const string WORD_ACQUIRED = "acquired";
    private const string WORD_ACQUIRING_CAMEL = "Acquiring";
    private const string WORD_AN = "an";
    private const string WORD_AN_CAMEL = "An";
    private const string WORD_APPLICATION = "application";
    private const string WORD_APPLICATION_CAMEL = "Application";
    private const string WORD_ARGUMENTS = "arguments";
    private const string WORD_AS = "as";
    private const string WORD_AT = "at";
    private const string WORD_ATTEMPT_CAMEL = "Attempt";
    private const string WORD_ATTEMPTED_CAMEL = "Attempted";
    private const string WORD_ATTEMPTING_CAMEL = "Attempting";
    private const string WORD_AUTOMATIC = "automatic";
    private const string WORD_AUTOMATIC_CAMEL = "Automatic";
    private const string WORD_BACKED = "backed";
    private const string WORD_BE = "be";
    private const string WORD_BEEN = "been";
    private const string WORD_CAN_CAMEL = "Can";
    private const string WORD_CHANGE = "change";
    private const string WORD_CHANGED = "changed";
    private const string WORD_CHANGING = "changing";
    private const string WORD_CHANGING_CAMEL = "Changing";
    private const string WORD_CHECK = "check";
    private const string WORD_CHECK_CAMEL = "Check";
    private const string WORD_CHECKED = "checked";
    private const string WORD_CHECKING_CAMEL = "Checking";
    private const string WORD_CLAIM_CAMEL = "Claim";
    private const string WORD_COMPUTER = "computer";
    private const string WORD_COMPUTER_CAMEL = "Computer";
    private const string WORD_CONFIG_CAMEL = "Config";
    private const string WORD_CONFIG = "config";
    private const string WORD_CONFIGURATION = "configuration";
    private const string WORD_CONTROLLER_CAMEL = "Controller";
    private const string WORD_COUNT = "count";
    private const string WORD_COUNT_CAMEL = "Count";
    private const string WORD_COUNTDOWN_CAMEL = "Countdown";
    private const string WORD_CREATE = "create";
    private const string WORD_CREATED = "created";
    private const string WORD_CREATING_CAMEL = "Creating";
    private const string WORD_CURRENT = "current";
    private const string WORD_CURRENT_CAMEL = "Current";
    private const string WORD_DISABLED = "disabled";
    private const string WORD_DISABLED_CAMEL = "Disabled";
    private const string WORD_DONATE = "donate";
    private const string WORD_DONATE_CAMEL = "Donate";
    private const string WORD_DOWN = "down";
    private const string WORD_ELECT = "elect";
    private const string WORD_ENABLED = "enabled";
    private const string WORD_ERROR = "error";
    private const string WORD_ERROR_CAMEL = "Error";
    private const string WORD_EVENT_CAMEL = "Event";
    private const string WORD_EXCLUDED = "excluded";
    private const string WORD_EXCLUDED_CAMEL = "Excluded";
    private const string WORD_EXCLUSION = "exclusion";
    private const string WORD_EXIST = "exist";
    private const string WORD_EXISTING = "existing";
    private const string WORD_EXISTS = "exists";
    private const string WORD_EXITING_CAMEL = "Exiting";
    private const string WORD_FILE = "file";
    private const string WORD_FINISHED = "Finished";
    private const string WORD_FOR = "for";
    private const string WORD_FOR_CAMEL = "For";
    private const string WORD_FROM = "from";
    private const string WORD_GET = "get";
    private const string WORD_GET_CAMEL = "Get";
    private const string WORD_GAME_CAMEL = "Game";
    private const string WORD_GAMING_CAMEL = "Gaming";
    private const string WORD_GETTING = "getting";
    private const string WORD_GETTING_CAMEL = "Getting";
    private const string WORD_GOING_CAMEL = "Going";
    private const string WORD_HANGING = "hanging";
    private const string WORD_HAS = "has";
    private const string WORD_HE = "he";
    private const string WORD_HECK = "heck";
    private const string WORD_HELPER_CAMEL = "Helper";
    private const string WORD_ILL = "ill";
    private const string WORD_INFORMATION = "informaion";
    private const string WORD_INITIALIZED = "initialized";
    private const string WORD_INITIALIZING_CAMEL = "Initializing";
    private const string WORD_IN = "in";
    private const string WORD_IN_CAMEL = "In";
    private const string WORD_INVALID = "invalid";
    private const string WORD_INVALID_CAMEL = "Invalid";
    private const string WORD_ISSUER_CAMEL = "Issuer";
    private const string WORD_IS = "is";
    private const string WORD_ITEM = "item";
    private const string WORD_ITEMS = "items";
    private const string WORD_ITEMS_CAMEL = "Items";
    private const string WORD_KEY = "key";
    private const string WORD_KILL = "kill";
    private const string WORD_KILLED = "killed";
    private const string WORD_KILLING = "killing";
    private const string WORD_LOG = "log";
    private const string WORD_LOG_CAMEL = "Log";
    private const string WORD_MANUAL = "manual";
    private const string WORD_MANUAL_CAMEL = "Manual";
    private const string WORD_MICROSOFT_CAMEL = "Microsoft";
    private const string WORD_MODE = "mode";
    private const string WORD_MODE_CAMEL = "Mode";
    private const string WORD_MOVED = "moved";
    private const string WORD_NAME = "name";
    private const string WORD_NEW = "New";
    private const string WORD_NO = "no";
    private const string WORD_NO_CAMEL = "No";
    private const string WORD_NORMAL = "normal";
    private const string WORD_NORMAL_CAMEL = "Normal";
    private const string WORD_NOT = "not";
    private const string WORD_NOT_CAMEL = "Not";
    private const string WORD_NUMBER_CAMEL = "Number";
    private const string WORD_OCURRED = "ocurred";
    private const string WORD_ODE = "ode";
    private const string WORD_ON = "on";
    private const string WORD_OPENING_CAMEL = "Opening";
    private const string WORD_OPERATION_CAMEL = "Operation";
    private const string WORD_OPTION = "option";
    private const string WORD_OR = "or";
    private const string WORD_OUR = "our";
    private const string WORD_OWN = "own";
    private const string WORD_PLAY = "play";
    private const string WORD_PREPARE_CAMEL = "Prepare";
    private const string WORD_PROCESS = "proces";
    private const string WORD_PROCESSED = "procesed";
    private const string WORD_PROCESSES = "process";
    private const string WORD_PROCESS_CAMEL = "Process";
    private const string WORD_PROCESSES_CAMEL = "Processes";
    private const string WORD_PROCESSING_CAMEL = "Processing";
    private const string WORD_PROGRAM = "program";
    private const string WORD_PROGRAM_CAMEL = "Program";
    private const string WORD_PROMPTING_CAMEL = "Prompting";
    private const string WORD_READ = "read";
    private const string WORD_READING_CAMEL = "Reading";
    private const string WORD_REGISTRY = "registry";
    private const string WORD_REGISTRY_CAMEL = "Registry";
    private const string WORD_REMOVED = "removed";
    private const string WORD_REMOVING_CAMEL = "Removing";
    private const string WORD_REPORTING_CAMEL = "Reporting";
    private const string WORD_REQUESTING_CAMEL = "Requesting";
    private const string WORD_RESTART = "restart";
    private const string WORD_RESTARTING_CAMEL = "Restarting";
    private const string WORD_RESTORED = "restored";
    private const string WORD_RESTORING_CAMEL = "Restoring";
    private const string WORD_RUN_CAMEL = "Run";
    private const string WORD_RUNNING = "running";
    private const string WORD_SAVE = "save";
    private const string WORD_SAVED = "saved";
    private const string WORD_SAVING_CAMEL = "Saving";
    private const string WORD_SCHEDULED_CAMEL = "Scheduled";
    private const string WORD_SELECTED = "selected";
    private const string WORD_SELECTED_CAMEL = "Selected";
    private const string WORD_SEND_CAMEL = "Send";
    private const string WORD_SENDING_CAMEL = "Sending";
    private const string WORD_SERVICE = "service";
    private const string WORD_SERVICE_CAMEL = "Service";
    private const string WORD_SERVICES_CAMEL = "Services";
    private const string WORD_SET = "Set";
    private const string WORD_SETTING = "setting";
    private const string WORD_SETTING_CAMEL = "Setting";
    private const string WORD_SOURCE = "source";
    private const string WORD_SOURCE_CAMEL = "Source";
    private const string WORD_START = "start";
    private const string WORD_START_CAMEL = "Start";
    private const string WORD_STARTING = "starting";
    private const string WORD_STARTING_CAMEL = "Starting";
    private const string WORD_STARTUP = "startup";
    private const string WORD_STARTUP_CAMEL = "StartUp";
    private const string WORD_STOP = "stop";
    private const string WORD_STOP_CAMEL = "Stop";
    private const string WORD_STOPPED = "stoped";
    private const string WORD_STOPPING = "stopping";
    private const string WORD_STOPPING_CAMEL = "Stopping";
    private const string WORD_SUBJECT_CAMEL = "Subject";
    private const string WORD_TART = "tart";
    private const string WORD_TASK_CAMEL = "Task";
    private const string WORD_TERMINATED = "terminated";
    private const string WORD_THE = "the";
    private const string WORD_THE_CAMEL = "The";
    private const string WORD_THIS = "This";
    private const string WORD_THROUGH = "through";
    private const string WORD_TO = "to";
    private const string WORD_TOP = "top";
    private const string WORD_TRY_CAMEL = "Try";
    private const string WORD_TRYING = "trying";
    private const string WORD_TYPE = "type";
    private const string WORD_TYPE_CAMEL = "Type";
    private const string WORD_TYPED = "typed";
    private const string WORD_UP = "up";
    private const string WORD_UP_CAMEL = "Up";
    private const string WORD_USE_CAMEL = "use";
    private const string WORD_USER_CAMEL = "user";
    private const string WORD_VALID = "valid";
    private const string WORD_VALUE = "value";
    private const string WORD_VALUE_CAMEL = "Value";
    private const string WORD_VERIFYING_CAMEL = "Verifying";
    private const string WORD_VERSION = "version";
    private const string WORD_VERSION_CAMEL = "Version";
    private const string WORD_VIA = "via";
    private const string WORD_WAS = "was";
    private const string WORD_WILL = "will";
    private const string WORD_WILLING = "Willing";
    private const string WORD_WINDOWS_CAMEL = "Windows";
    private const string WORD_WITH = "with";
    private const string WORD_WRITING = "writing";
    private const string WORD_WRITING_CAMEL = "Writing";
    private const string WORD_YES = "yes";
    private const string WORD_YET = "yet";
    private const string WORD_YOU = "you";
    private const string WORD_YOUR = "your";
    private const string WORD_YOUR_CAMEL = "Your";

    // URLs
    private const string URL_PAYPAL = "https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=YOUR_PAYPAL_BUSINESS_ID&lc=AR&item_name=PrepareForGame&currency_code=USD&bn=PP%2dDonationsBF%3abtn_donateCC_LG%2egif%3aNonHosted";
    private const string URL_NEW_TICKET = "https://tickets.example/p/game-helper/tickets/New/";

    // Program mode requested by the user.
    private enum ProgramMode
    {
      /// <summary>
      /// Selects the saved service list to apply: the program's gaming list.
      /// </summary>
      Gaming,
      /// <summary>
      /// Selects the list saved from Windows before gaming, used when restoring.
      /// </summary>
      Normal,
      /// <summary>
      /// Lists every service subkey under the machine Services key; only the stop pass uses it.
      /// </summary>
      Windows
    }

    // Registry copy direction.
    private enum RegistryDirection
    {
      /// <summary>
      /// Copies Windows Run values into the program's per-hive keys under HKCU.
      /// </summary>
      FromWindowsToProgram,
      /// <summary>
      /// Copies the saved values back into the Windows Run key of each hive.
      /// </summary>
      FromProgramToWindows
    }

    // Registry settings used by the program.
    private enum RegistrySetting
    {
      /// <summary>
      /// Each member maps to one value name under the program key in HKCU; RegGetSetting,
      /// RegSetSetting and RegCreateSetting must agree on the name and kind.
      /// </summary>
      Countdown,
      ExcludedProcesses,
      ScheduledTaskUser,
      Startup
    }


    // File names.
    private const string FILE_SHUTDOWN = "shutdown.exe";
    private const string FILE_SCHTASKS = "schtasks";
    private const string FILE_PFGSERVICES = "pfgServices";

    // File extensions
    private const string FILE_EXTENSION_EXE = ".exe";
    private const string FILE_EXTENSION_HIV = ".hiv";
    private const string FILE_EXTENSION_LOG = ".log";

    // Registry paths.
    private const string REGISTRY_WINDOWS_RUN_PATH = WORD_MICROSOFT_CAMEL
                                                   + CHAR_BACKSLASH + WORD_WINDOWS_CAMEL
                                                   + CHAR_BACKSLASH + STRING_CURRENT_VERSION
                                                   + CHAR_BACKSLASH + WORD_RUN_CAMEL;
    private const string REGISTRY_WINDOWS_CURRENT_MAJOR_VERSION_PATH = WORD_MICROSOFT_CAMEL
                                                                     + CHAR_BACKSLASH
                                                                     + WORD_WINDOWS_CAMEL
                                                                     + CHAR_SPACE
                                                                     + STRING_NT
                                                                     + CHAR_BACKSLASH
                                                                     + STRING_CURRENT_VERSION;
    private const string REGISTRY_WINDOWS_SOFTWARE = "SOFTWARE" + CHAR_BACKSLASH;
    private const string REGISTRY_WINDOWS_WOW6432NODE = "Wow6432Node" + CHAR_BACKSLASH;
    private const string REGISTRY_WINDOWS_RUN = REGISTRY_WINDOWS_SOFTWARE
                                              + WORD_MICROSOFT_CAMEL + CHAR_BACKSLASH + WORD_WINDOWS_CAMEL + CHAR_BACKSLASH
                                              + STRING_CURRENT_VERSION + CHAR_BACKSLASH + WORD_RUN_CAMEL;
    private const string REGISTRY_WINDOWS_RUN_WOW64 = REGISTRY_WINDOWS_SOFTWARE
                                                    + REGISTRY_WINDOWS_WOW6432NODE
                                                    + WORD_MICROSOFT_CAMEL + CHAR_BACKSLASH + WORD_WINDOWS_CAMEL + CHAR_BACKSLASH
                                                    + STRING_CURRENT_VERSION + CHAR_BACKSLASH + WORD_RUN_CAMEL;
    private const string REGISTRY_WINDOWS_VERSION_MAJOR = REGISTRY_WINDOWS_SOFTWARE + REGISTRY_WINDOWS_CURRENT_MAJOR_VERSION_PATH;
    private const string REGISTRY_WINDOWS_VERSION_MAJOR_WOW64 = REGISTRY_WINDOWS_SOFTWARE + REGISTRY_WINDOWS_WOW6432NODE + REGISTRY_WINDOWS_CURRENT_MAJOR_VERSION_PATH;
    private const string REGISTRY_WINDOWS_VALUE_CURRENT_MAJOR_VERSION = WORD_CURRENT_CAMEL + "Major" + WORD_VERSION_CAMEL + WORD_NUMBER_CAMEL;
    private const string REGISTRY_WINDOWS_KEY_SERVICES = "SYSTEM" + CHAR_BACKSLASH + WORD_CURRENT_CAMEL + "Control" + WORD_SET + CHAR_BACKSLASH + WORD_SERVICES_CAMEL;

    /// <summary>
    /// Holds the settings of RegistrySetting. Every read and write goes through
    /// RootKey.CurrentUser, so the settings are per user.
    /// </summary>
    private const string REGISTRY_PROGRAM_PREPAREFORGAME = REGISTRY_WINDOWS_SOFTWARE + STRING_PREPAREFORGAME;
    private const string REGISTRY_PROGRAM_SETTING_COUNTDOWN = WORD_COUNTDOWN_CAMEL;
    private const string REGISTRY_PROGRAM_SETTING_STARTUP = STRING_STARTUP;
    private const string REGISTRY_PROGRAM_SETTING_SCHEDULEDTASKUSER = WORD_SCHEDULED_CAMEL + WORD_TASK_CAMEL + WORD_USER_CAMEL;
    private const string REGISTRY_PROGRAM_SETTING_EXCLUDEDPROCESSES = WORD_EXCLUDED_CAMEL + WORD_PROCESSES_CAMEL;
    /// <summary>
    /// Default exclusion list, comma separated. Entries are compared exactly against
    /// Process.ProcessName, which has no ".exe" suffix and is case sensitive. The program's own
    /// name and its console host are included so the logon pass never kills itself or its window.
    /// </summary>
    private const string REGISTRY_PROGRAM_SETTING_VALUE_EXCLUDED_PROCESSES = "ApplicationFrameHost"
                                                                           + CHAR_COMMA + "audiodg"
                                                                           + CHAR_COMMA + "cmd"
                                                                           + CHAR_COMMA + "conhost"
                                                                           + CHAR_COMMA + "csrss"
                                                                           + CHAR_COMMA + "dwm"
                                                                           + CHAR_COMMA + "explorer"
                                                                           + CHAR_COMMA + "lsass"
                                                                           + CHAR_COMMA + "MsMpEng"
                                                                           + CHAR_COMMA + "RuntimeBroker"
                                                                           + CHAR_COMMA + "services"
                                                                           + CHAR_COMMA + "ShellExperienceHost"
                                                                           + CHAR_COMMA + "sihost"
                                                                           + CHAR_COMMA + "smss"
                                                                           + CHAR_COMMA + "svchost"
                                                                           + CHAR_COMMA + "System"
                                                                           + CHAR_COMMA + "System" + CHAR_SPACE + "Idle" + CHAR_SPACE + WORD_PROCESS_CAMEL
                                                                           + CHAR_COMMA + "Idle"
                                                                           + CHAR_COMMA + "System interrupts"
                                                                           + CHAR_COMMA + "wininit"
                                                                           + CHAR_COMMA + "winlogon"
                                                                           + CHAR_COMMA + STRING_PREPAREFORGAME;

    private const string REGISTRY_PROGRAM_KEY_STARTUP_ITEMS = REGISTRY_WINDOWS_SOFTWARE + STRING_PREPAREFORGAME + CHAR_BACKSLASH + STRING_STARTUP;
    /// <summary>
    /// One backup subkey per source hive, so HKCU, HKLM and the 32-bit HKLM view never overwrite
    /// each other's saved Run values.
    /// </summary>
    private const string REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKCU = REGISTRY_WINDOWS_SOFTWARE
                                                                 + STRING_PREPAREFORGAME + CHAR_BACKSLASH
                                                                 + STRING_STARTUP + CHAR_BACKSLASH
                                                                 + STRING_HKCU;
    private const string REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKLM = REGISTRY_WINDOWS_SOFTWARE
                                                                 + STRING_PREPAREFORGAME + CHAR_BACKSLASH
                                                                 + STRING_STARTUP + CHAR_BACKSLASH
                                                                 + STRING_HKLM;
    private const string REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKLMWOW = REGISTRY_WINDOWS_SOFTWARE
                                                                    + STRING_PREPAREFORGAME + CHAR_BACKSLASH
                                                                    + STRING_STARTUP + CHAR_BACKSLASH
                                                                    + STRING_HKLM + STRING_WOW;

    private const string REGISTRY_PROGRAM_KEY_SERVICES = REGISTRY_WINDOWS_SOFTWARE + STRING_PREPAREFORGAME + CHAR_BACKSLASH + WORD_SERVICES_CAMEL;
    /// <summary>
    /// Start modes recorded from the live system before gaming, keyed by service name, as DWord
    /// start values.
    /// </summary>
    private const string REGISTRY_PROGRAM_KEY_SERVICES_WINDOWS = REGISTRY_WINDOWS_SOFTWARE
                                                               + STRING_PREPAREFORGAME + CHAR_BACKSLASH
                                                               + WORD_SERVICES_CAMEL + CHAR_BACKSLASH
                                                               + WORD_WINDOWS_CAMEL;
    /// <summary>
    /// The gaming start-mode list. It is seeded from the embedded hive file when the key is missing
    /// or holds one value or fewer.
    /// </summary>
    private const string REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM = REGISTRY_WINDOWS_SOFTWARE
                                                               + STRING_PREPAREFORGAME + CHAR_BACKSLASH
                                                               + WORD_SERVICES_CAMEL + CHAR_BACKSLASH
                                                               + STRING_PREPAREFORGAME;

    // Console and Event Log tasks.
    private const string MESSAGE_PROGRAM_NAME = WORD_PREPARE_CAMEL + CHAR_SPACE + WORD_FOR_CAMEL + CHAR_SPACE + WORD_GAME_CAMEL;
    private const string MESSAGE_PROGRAM_VERSION = WORD_VERSION_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string MESSAGE_INITIALIZING = WORD_INITIALIZING_CAMEL + STRING_ELIPSIS;
    private const string MESSAGE_ENTER_OPTION = "Are you" + CHAR_COLON + STRING_NEWLINE
                                              + STRING_TAB +
                                                "1." + CHAR_SPACE + "Going to play a Game" + STRING_NEWLINE
                                              + STRING_TAB +
                                                "2." + CHAR_SPACE + "Restoring computer state after playing a Game" + STRING_NEWLINE
                                              + STRING_TAB +
                                                "3." + CHAR_SPACE + "Willing to donate through PayPal" + STRING_NEWLINE
                                              + STRING_TAB +
                                                "4." + CHAR_SPACE + "Reporting a bug or Requesting a New feature" + STRING_NEWLINE
                                              + "Enter an option" + CHAR_COLON + CHAR_SPACE;
    private const string MESSAGE_RESTART = "Do you want to restart your computer? (y/n, default y)" + STRING_NEWLINE + STRING_NEWLINE
                                              + "*** NOTE: SAVE ALL YOUR WORK BEFORE CONFIRMING ***" + STRING_NEWLINE + STRING_NEWLINE
                                              + "Your computer will be forced to restart." + STRING_NEWLINE
                                              + "Press [Ctrl] +.c to cancel.";
    /// <summary>
    /// Composite format string. The countdown loop overwrites the number in place by moving the
    /// cursor to column 25, which is the length of "Computer will restart in ".
    /// </summary>
    private const string MESSAGE_REBOOTING_IN = "Computer will restart in {0}";
    private const string MESSAGE_WINDOWS_VERSION = WORD_WINDOWS_CAMEL + CHAR_SPACE + WORD_VERSION_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string MESSAGE_FLAG_ENABLE_VERBOSE = "Verbose" + CHAR_SPACE + WORD_LOG + CHAR_SPACE + WORD_ENABLED;
    private const string MESSAGE_FLAG_ENABLE_TEXTLOG = "Text" + CHAR_SPACE + WORD_LOG + CHAR_SPACE + WORD_ENABLED;

    // Error messages.
    private const string ERROR_OCURRED = WORD_AN_CAMEL + CHAR_SPACE + WORD_ERROR + CHAR_SPACE + WORD_HAS + CHAR_SPACE + WORD_OCURRED;
    private const string ERROR_HEADER = WORD_AN_CAMEL + CHAR_SPACE + WORD_ERROR + CHAR_SPACE + WORD_HAS + CHAR_SPACE + WORD_OCURRED + CHAR_DOT;
    private const string ERROR_WAS = WORD_THE_CAMEL + CHAR_SPACE + WORD_ERROR + CHAR_SPACE + WORD_WAS + CHAR_COLON + CHAR_SPACE;
    private const string ERROR_INVALID_OPTION_SELECTED = WORD_THE_CAMEL + CHAR_SPACE + WORD_OPTION + CHAR_SPACE + "that" + CHAR_SPACE + WORD_YOU + CHAR_SPACE + WORD_TYPED + CHAR_SPACE + WORD_IS + CHAR_SPACE + WORD_INVALID + CHAR_DOT + CHAR_SPACE + WORD_TRY_CAMEL + CHAR_SPACE + "Again" + CHAR_DOT;
    private const string ERROR_INVALID_WINDOWS_VERSION = "WARNING" + CHAR_MARK_EXCLAMATION + CHAR_SPACE + WORD_THE_CAMEL + CHAR_SPACE + WORD_CURRENT + CHAR_SPACE + WORD_WINDOWS_CAMEL + CHAR_SPACE + WORD_VERSION + CHAR_SPACE + WORD_IS + CHAR_SPACE + WORD_NOT + CHAR_SPACE + WORD_YET + CHAR_SPACE + "supported" + CHAR_DOT + CHAR_SPACE + WORD_USE_CAMEL + CHAR_SPACE + WORD_THIS + CHAR_SPACE + WORD_APPLICATION + CHAR_SPACE + WORD_AT + CHAR_SPACE + WORD_YOUR + CHAR_SPACE + WORD_OWN + CHAR_SPACE + "risk" + CHAR_DOT;
    private const string ERROR_INVALID_ARGUMENTS = WORD_INVALID_CAMEL + CHAR_SPACE + WORD_ARGUMENTS + CHAR_COLON + CHAR_SPACE;
    private const string ERROR_FILE_DOES_NOT_EXIST = WORD_THE_CAMEL + CHAR_SPACE + "specified" + CHAR_SPACE + WORD_FILE + CHAR_SPACE + "does" + CHAR_SPACE + WORD_NOT + CHAR_SPACE + WORD_EXISTS + CHAR_COLON + CHAR_SPACE;
    private const string ERROR_CANNOT_CREATE_SERVICE_KEY = "Cannot" + CHAR_SPACE + WORD_CREATE + CHAR_SPACE + WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_KEY;

    // Event Log messages
    private const string LOG_NORMAL_START_EVENTLOG_SOURCE_CREATED = WORD_EVENT_CAMEL + WORD_LOG_CAMEL + CHAR_SPACE + WORD_SOURCE + CHAR_SPACE + WORD_CREATED;
    private const string LOG_NORMAL_START_STARTING = WORD_APPLICATION_CAMEL + CHAR_SPACE + WORD_IS + CHAR_SPACE + WORD_STARTING;
    private const string LOG_NORMAL_START_IDENTITY_INFO = "Identity" + CHAR_SPACE + WORD_INFORMATION + CHAR_COLON + CHAR_SPACE;
    private const string LOG_NORMAL_START_WITH_ARGUMENTS = WORD_THE_CAMEL + CHAR_SPACE + WORD_APPLICATION + CHAR_SPACE + WORD_WAS + CHAR_SPACE + WORD_INITIALIZING_CAMEL + WORD_INITIALIZED + CHAR_SPACE + WORD_WITH + CHAR_SPACE + WORD_ARGUMENTS + CHAR_DOT;
    private const string LOG_NORMAL_START_NO_ARGUMENTS = WORD_THE_CAMEL + CHAR_SPACE + WORD_APPLICATION + CHAR_SPACE + WORD_WAS + CHAR_SPACE + WORD_INITIALIZING_CAMEL + WORD_INITIALIZED + CHAR_SPACE + WORD_WITH + CHAR_SPACE + WORD_NO + CHAR_SPACE + WORD_ARGUMENTS + CHAR_DOT;
    private const string LOG_NORMAL_START_MODE = WORD_APPLICATION_CAMEL + CHAR_SPACE + WORD_STARTING + CHAR_SPACE + WORD_MODE + CHAR_COLON + CHAR_SPACE;
    private const string LOG_NORMAL_START_SERVICE_KEY_CREATED = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_KEY + CHAR_SPACE + WORD_CREATED + CHAR_DOT;
    private const string LOG_NORMAL_START_SERVICE_KEY_COUNT = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_KEY + CHAR_SPACE + WORD_VALUE + CHAR_SPACE + WORD_COUNT + CHAR_COLON + CHAR_SPACE;
    private const string LOG_NORMAL_START_SERVICE_FILE_COPIED = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_FILE + CHAR_SPACE + "copied" + CHAR_SPACE + WORD_TO + CHAR_SPACE;
    private const string LOG_NORMAL_START_SERVICE_RESTORED = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_RESTORED + CHAR_DOT;
    private const string LOG_NORMAL_START_SERVICE_FILE_NOT_RESTORED = LETTER_H_UPPER + LETTER_I_UPPER + LETTER_V_UPPER + CHAR_SPACE + WORD_FILE + CHAR_SPACE + WORD_WAS + CHAR_SPACE + WORD_NOT + CHAR_SPACE + WORD_RESTORED + CHAR_DOT;
    private const string LOG_NORMAL_START_SELECTED_OPTION = WORD_USER_CAMEL + CHAR_SPACE + WORD_SELECTED + CHAR_SPACE + WORD_OPTION + CHAR_COLON + CHAR_SPACE;
    private const string LOG_NORMAL_GAMING_REGISTRY_STARTUP_ITEMS_SAVED = WORD_REGISTRY_CAMEL + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEMS + CHAR_SPACE + WORD_MOVED + WORD_TO + CHAR_SPACE + WORD_PROGRAM + CHAR_SPACE + WORD_KEY;
    private const string LOG_NORMAL_GAMING_SERVICES_SAVED = WORD_CURRENT_CAMEL + CHAR_SPACE + WORD_SERVICE + WORD_CONFIGURATION + CHAR_SPACE + WORD_SAVED + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_PROGRAM + CHAR_SPACE + WORD_KEY;
    private const string LOG_NORMAL_GAMING_SCHEDULED_TASK_ARGUMENTS = WORD_SCHEDULED_CAMEL + CHAR_SPACE + WORD_TASK_CAMEL + CHAR_SPACE + WORD_ARGUMENTS + CHAR_COLON + CHAR_SPACE;
    private const string LOG_NORMAL_RESTORE_STARTUP_ITEMS_SAVED = WORD_REGISTRY_CAMEL + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEM + CHAR_SPACE + WORD_MOVED + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_WINDOWS_CAMEL + CHAR_SPACE + WORD_RUN_CAMEL + CHAR_SPACE + WORD_KEY;
    private const string LOG_NORMAL_RESTORE_CLEAR_STARTUP_ITEMS = WORD_REGISTRY_CAMEL + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEMS + CHAR_SPACE + "cleared" + CHAR_SPACE + WORD_FROM + CHAR_SPACE + WORD_PROGRAM + CHAR_SPACE + WORD_KEY;
    private const string LOG_NORMAL_COMMON_CHANGE_SERVICES_START_MODE = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_START + CHAR_SPACE + WORD_MODE + CHAR_SPACE + "were" + CHAR_SPACE + WORD_CHANGED;
    private const string LOG_NORMAL_COMMON_STARTUP_VALUE = WORD_STARTUP_CAMEL + CHAR_SPACE + WORD_VALUE + CHAR_SPACE + WORD_HAS + CHAR_SPACE + WORD_BEEN + CHAR_SPACE + WORD_SET + CHAR_SPACE + WORD_TO + CHAR_SPACE;
    private const string LOG_NORMAL_COMMON_COUNTDOWN_VALUE = WORD_RESTARTING_CAMEL + CHAR_SPACE + "countdown" + CHAR_SPACE + "began" + CHAR_SPACE + WORD_AT + CHAR_SPACE;
    private const string LOG_NORMAL_COMMON_RESTARTING = WORD_RESTARTING_CAMEL;
    private const string LOG_NORMAL_COMMON_OPENING_URL = WORD_OPENING_CAMEL + CHAR_SPACE + "URL" + CHAR_COLON + CHAR_SPACE;
    private const string LOG_NORMAL_STARTUP_SERVICES_PROCESSED = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_PROCESSED + CHAR_AMPERSAND + CHAR_SPACE + WORD_STOPPED;
    private const string LOG_NORMAL_STARTUP_PROCESSES_CHECKED = WORD_PROCESSES_CAMEL + CHAR_SPACE + WORD_CHECKED + CHAR_SPACE + CHAR_AMPERSAND + CHAR_SPACE + WORD_KILLED;
    private const string LOG_NORMAL_STARTUP_SCHEDULED_TASK_REMOVED = WORD_SCHEDULED_CAMEL + CHAR_SPACE + WORD_TASK_CAMEL + CHAR_SPACE + WORD_REMOVED;
    private const string LOG_NORMAL_STARTUP_STARTUP_VALUE = WORD_STARTUP + CHAR_SPACE + WORD_VALUE + CHAR_SPACE + WORD_HAS + CHAR_SPACE + WORD_BEEN + CHAR_SPACE + WORD_SET + CHAR_SPACE + WORD_TO + CHAR_SPACE;
    private const string LOG_NORMAL_END_TERMINATED = WORD_APPLICATION_CAMEL + CHAR_SPACE + WORD_TERMINATED;

    // Verbose Event Log Messages.
    private const string LOG_VERBOSE_GETSETTING_GETTING = WORD_GETTING_CAMEL + CHAR_SPACE + WORD_SETTING + CHAR_DOT + CHAR_SPACE;
    private const string LOG_VERBOSE_GETSETTING_CREATE = WORD_SETTING_CAMEL + CHAR_SPACE + WORD_WAS + CHAR_SPACE + WORD_NOT + CHAR_SPACE + WORD_EXISTING + CHAR_DOT + CHAR_SPACE + WORD_ATTEMPTED_CAMEL + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_CREATE + CHAR_SPACE + "it" + CHAR_SPACE + "returned" + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_GETSETTING_VALUE = WORD_VALUE_CAMEL + CHAR_SPACE + WORD_FOR + CHAR_SPACE + WORD_SETTING + CHAR_SPACE;
    private const string LOG_VERBOSE_ERROR_ABORTED = "Aborted" + CHAR_SPACE + "due" + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_AN + CHAR_SPACE + WORD_ERROR;
    private const string LOG_VERBOSE_SETSETTING_VALUE = WORD_SETTING + CHAR_SPACE + CHAR_AMPERSAND + CHAR_SPACE + WORD_VALUE + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_SAVE + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_SETSETTING_CREATE = WORD_SETTING_CAMEL + CHAR_SPACE + WORD_WAS + CHAR_SPACE + WORD_NOT + CHAR_SPACE + WORD_EXISTING + CHAR_DOT + CHAR_SPACE + WORD_ATTEMPTED_CAMEL + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_CREATE + CHAR_SPACE + "it" + CHAR_SPACE + "returned" + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_SETSETTING_SAVED = WORD_SETTING_CAMEL + CHAR_SPACE + WORD_SAVED + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_THE + CHAR_SPACE + WORD_REGISTRY;
    private const string LOG_VERBOSE_CREATESETTING_VALUE = WORD_SETTING_CAMEL + CHAR_SPACE + CHAR_AMPERSAND + CHAR_SPACE + WORD_VALUE + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_CREATE + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_CREATESETTING_CREATED = WORD_SETTING_CAMEL + CHAR_SPACE + WORD_CREATED + CHAR_SPACE + "successfully";
    private const string LOG_VERBOSE_MOVESTARTUPITEMS_MOVING = "Moving" + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEMS;
    private const string LOG_VERBOSE_MOVESTARTUPITEMS_SOURCE = WORD_SOURCE_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_MOVESTARTUPITEMS_DESTINATION = "Destination" + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_MOVESTARTUPITEMS_BACKUP = STRING_STARTUP + CHAR_SPACE + WORD_ITEMS + CHAR_SPACE + WORD_BACKED + CHAR_SPACE + WORD_UP;
    private const string LOG_VERBOSE_SAVESERVICES_BACKUP = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_BACKED + CHAR_SPACE + WORD_UP;
    private const string LOG_VERBOSE_SAVESERVICES_PROCESSING = WORD_PROCESSING_CAMEL + CHAR_SPACE + WORD_SERVICE + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_SAVESERVICES_SAFEHANDLE_ACQUIRED = "SafeHandle" + CHAR_SPACE + WORD_ACQUIRED;
    private const string LOG_VERBOSE_SAVESERVICES_SAFEHANDLE_START_MODE = WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_START_CAMEL + CHAR_SPACE + WORD_MODE_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_SAVESERVICES_REGISTRY_GETTING = WORD_ACQUIRING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_START_CAMEL + CHAR_SPACE + WORD_MODE_CAMEL + CHAR_SPACE + WORD_FROM + CHAR_SPACE + WORD_THE + CHAR_SPACE + WORD_REGISTRY + STRING_ELIPSIS;
    private const string LOG_VERBOSE_SAVESERVICES_REGISTRY_START_MODE = WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_START_CAMEL + CHAR_SPACE + WORD_MODE_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_SAVESERVICES_REGISTRY_VALUE_SET = WORD_VALUE_CAMEL + CHAR_SPACE + WORD_SET;
    private const string LOG_VERBOSE_GETSERVICEARRAY_MODE = WORD_GETTING_CAMEL + CHAR_SPACE + WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_FOR + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_GETSERVICEARRAY_COMMON_WINDOWS = WORD_ACQUIRING_CAMEL + CHAR_SPACE + WORD_SAVED + CHAR_SPACE + WORD_WINDOWS_CAMEL + CHAR_SPACE + WORD_SERVICES_CAMEL;
    private const string LOG_VERBOSE_GETSERVICEARRAY_GAMING_PREPAREFORGAME = WORD_ACQUIRING_CAMEL + CHAR_SPACE + WORD_PROGRAM_CAMEL + CHAR_SPACE + WORD_SERVICES_CAMEL;
    private const string LOG_VERBOSE_GETSERVICEARRAY_GAMING_SEARCHING = "Searching" + CHAR_SPACE + WORD_FOR + CHAR_SPACE;
    private const string LOG_VERBOSE_GETSERVICEARRAY_GAMING_ADDED = "Added" + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_THE + CHAR_SPACE + "array";
    private const string LOG_VERBOSE_GETSERVICEARRAY_GAMING_NOT_FOUND = WORD_NOT_CAMEL + CHAR_SPACE + "found";
    private const string LOG_VERBOSE_GETSERVICEARRAY_WINDOWS_ACQUARING = WORD_ACQUIRING_CAMEL + CHAR_SPACE + WORD_WINDOWS_CAMEL + CHAR_SPACE + WORD_SERVICES_CAMEL;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_ACQUIRED = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_ACQUIRED + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_READING_KEY = WORD_READING_CAMEL + CHAR_SPACE;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_PROCESSING = WORD_PROCESSING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_GET_START_MODE_SAVED = WORD_AN_CAMEL + CHAR_SPACE + WORD_ERROR + CHAR_SPACE + WORD_HAS + CHAR_SPACE + WORD_OCURRED + CHAR_SPACE + WORD_TRYING + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_GET + CHAR_SPACE + WORD_THE + CHAR_SPACE + WORD_SERVICE + CHAR_SPACE + WORD_CURRENT + CHAR_SPACE + "'" + LETTER_S + CHAR_SPACE + WORD_START + CHAR_SPACE + WORD_MODE;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_GET_START_MODE_CURRENT = WORD_GETTING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_CONTROLLER_CAMEL + CHAR_SPACE + CHAR_AMPERSAND + CHAR_SPACE + WORD_TRYING + CHAR_SPACE + WORD_TO + CHAR_SPACE + WORD_CHANGE + CHAR_SPACE + WORD_THE + CHAR_SPACE + WORD_START_CAMEL + CHAR_SPACE + WORD_MODE_CAMEL + CHAR_SPACE + WORD_TO + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_REGISTRY = WORD_SETTING_CAMEL + CHAR_SPACE + WORD_VALUE + CHAR_SPACE + WORD_THROUGH + CHAR_SPACE + WORD_THE + CHAR_SPACE + WORD_REGISTRY;
    private const string LOG_VERBOSE_CHANGESERVICESTARTMODE_COMPLETED = WORD_OPERATION_CAMEL + CHAR_SPACE + "completed" + CHAR_DOT;
    private const string LOG_VERBOSE_STOPSERVICES_ACQUIRED = WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_ACQUIRED + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_STOPSERVICES_PROCESSING = WORD_PROCESSING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER = WORD_GETTING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_CONTROLLER_CAMEL;
    private const string LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER_START_MODE = WORD_CURRENT_CAMEL + CHAR_SPACE + WORD_START_CAMEL + CHAR_SPACE + WORD_MODE_CAMEL + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER_STOPPING = WORD_STOPPING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL;
    private const string LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER_STOPPED = WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_STOPPED;
    private const string LOG_VERBOSE_STOPSERVICES_COMMAND_LINE = WORD_STOPPING_CAMEL + CHAR_SPACE + WORD_SERVICE_CAMEL + CHAR_SPACE + WORD_THROUGH + CHAR_SPACE + "command" + CHAR_SPACE + "line";
    private const string LOG_VERBOSE_PROCESSES_ACQUIRED_CONFIG = WORD_PROCESSES_CAMEL + CHAR_SPACE + WORD_ACQUIRED + CHAR_SPACE + WORD_FROM + CHAR_SPACE + WORD_CONFIG + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_PROCESSES_ACQUIRED_MEMORY = WORD_PROCESSES_CAMEL + CHAR_SPACE + WORD_ACQUIRED + CHAR_SPACE + WORD_FROM + CHAR_SPACE + "memory" + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_PROCESSES_CHECKING = WORD_CHECKING_CAMEL + CHAR_SPACE + WORD_FOR + CHAR_SPACE + WORD_EXCLUSION + CHAR_COLON + CHAR_SPACE;
    private const string LOG_VERBOSE_PROCESSES_EXCLUDED = WORD_PROCESS_CAMEL + CHAR_SPACE + WORD_EXCLUDED;
    private const string LOG_VERBOSE_PROCESSES_KILLED = WORD_PROCESS_CAMEL + CHAR_SPACE + WORD_KILLED;

    // Event Log IDs.
    private const string LOG_EVENTID_START = NUMBER_ZERO;
    private const string LOG_EVENTID_INITIALIZE_SERVICE_KEY = NUMBER_TWO;
    private const string LOG_EVENTID_CONFIGURE_SYSTEM_FROM_CONSOLE = NUMBER_THREE;
    private const string LOG_EVENTID_OPENURL = NUMBER_FOUR;
    private const string LOG_EVENTID_CONFIGURE_SYSTEM_AUTOMATICALLY = NUMBER_FIVE;
    private const string LOG_EVENTID_GET_SETTING = NUMBER_SIX;
    private const string LOG_EVENTID_SET_SETTING = NUMBER_SEVEN;
    private const string LOG_EVENTID_CREATE_SETTING = NUMBER_EIGHT;
    private const string LOG_EVENTID_MOVE_STARTUP_ITEMS = NUMBER_NINE;
    private const string LOG_EVENTID_SAVE_SERVICES = "10";
    private const string LOG_EVENTID_GET_SERVICES_ARRAY = "11";
    private const string LOG_EVENTID_CHANGE_SERVICES_START_MODE = "12";
    private const string LOG_EVENTID_STOP_SERVICES = "13";
    private const string LOG_EVENTID_KILL_PROCESSES = "14";

    // Component names
    private const string LOG_COMPONENT_REGISTRY_HELPER = "RegistryHelper";
    private const string LOG_COMPONENT_SERVICE_HELPER = "ServiceHelper";

    // Console tasks
    private const string LOG_CONSOLE_DONE = LETTER_D + "one" + CHAR_MARK_EXCLAMATION;
    private const string LOG_CONSOLE_CHECK_EVENTLOG = WORD_CHECK_CAMEL + CHAR_SPACE + WORD_THE + CHAR_SPACE + WORD_WINDOWS_CAMEL + CHAR_SPACE + WORD_EVENT_CAMEL + WORD_LOG_CAMEL;
    private const string LOG_CONSOLE_RESTORE_HIV = WORD_RESTORING_CAMEL + CHAR_SPACE + "default" + WORD_SERVICE + CHAR_SPACE + WORD_CONFIGURATION + STRING_ELIPSIS;
    private const string LOG_CONSOLE_SAVING_STARTUP_ITEMS = WORD_SAVING_CAMEL + CHAR_SPACE + WORD_CURRENT + CHAR_SPACE + WORD_REGISTRY + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEMS + STRING_ELIPSIS;
    private const string LOG_CONSOLE_SAVING_SERVICES = WORD_SAVING_CAMEL + CHAR_SPACE + WORD_CURRENT + CHAR_SPACE + WORD_SERVICE + CHAR_SPACE + WORD_CONFIGURATION + STRING_ELIPSIS;
    private const string LOG_CONSOLE_CREATING_SCHEDULED_TASK = WORD_CREATING_CAMEL + CHAR_SPACE + WORD_THE + CHAR_SPACE + STRING_PREPAREFORGAME + CHAR_SPACE + WORD_SCHEDULED_CAMEL + CHAR_SPACE + WORD_TASK_CAMEL + STRING_ELIPSIS;
    private const string LOG_CONSOLE_RESTORING_STARTUP_ITEMS = WORD_RESTORING_CAMEL + CHAR_SPACE + WORD_REGISTRY + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEMS + STRING_ELIPSIS;
    private const string LOG_CONSOLE_CLEANING_STARTUP_ITEMS = "Cleaning" + CHAR_SPACE + WORD_SAVED + CHAR_SPACE + WORD_REGISTRY + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_ITEMS + STRING_ELIPSIS;
    private const string LOG_CONSOLE_CHANGE_SERVICE_START_MODE = WORD_CHANGING_CAMEL + CHAR_SPACE + WORD_SERVICES_CAMEL + CHAR_SPACE + WORD_START + CHAR_SPACE + WORD_MODE + STRING_ELIPSIS;
    private const string LOG_CONSOLE_SETTING_STARTUP_CONFIG = WORD_SETTING_CAMEL + CHAR_SPACE + STRING_PREPAREFORGAME + CHAR_SPACE + WORD_STARTUP + CHAR_SPACE + WORD_CONFIGURATION + STRING_ELIPSIS;
    private const string LOG_CONSOLE_STOPPING_SERVICES = WORD_STOPPING_CAMEL + CHAR_SPACE + WORD_SERVICES_CAMEL + STRING_ELIPSIS;
    private const string LOG_CONSOLE_PROCESSING_PROCESSES = WORD_CHECKING_CAMEL + CHAR_SPACE + CHAR_AMPERSAND + CHAR_SPACE + WORD_KILLING + CHAR_SPACE + WORD_PROCESSES + STRING_ELIPSIS;
    private const string LOG_CONSOLE_REMOVING_SCHEDULED_TASK = WORD_REMOVING_CAMEL + CHAR_SPACE + WORD_THE + CHAR_SPACE + STRING_PREPAREFORGAME + CHAR_SPACE + WORD_SCHEDULED_CAMEL + CHAR_SPACE + WORD_TASK_CAMEL + STRING_ELIPSIS;
    private const string LOG_CONSOLE_APPLICATION_FINISHED = WORD_APPLICATION_CAMEL + CHAR_SPACE + WORD_FINISHED;

    #endregion

    // Indicates the verbose log is enabled.
    private bool bVerboseLog;

    // Indicates whether the text log is enabled.
    private bool bWriteTextLog;


    /// <summary>
    /// Main method.
    /// </summary>
    /// <param name="args">Startup arguments</param>
    static void Main(string[] args)
    {
      // Create an instance of the program.
      Program oPrepareForGame = new Program();

      // Create the Event Log Source if it doesn't exist.
      oPrepareForGame.SetupEventLog();

      // Evaluate the arguments.
      string sArgumentErrors = oPrepareForGame.ProcessArguments(args);

      // Log that the application is starting.
      oPrepareForGame.WriteLog(LOG_NORMAL_START_STARTING,
                               EventLogEntryType.Information,
                               -1,
                               false);

      // Utility variables.
      string sStart = string.Empty;
      string sOption = string.Empty;
      // The executable's folder, whatever the working directory. The scheduled task command is
      // built from this path.
      string sBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
      string sArguments = string.Empty;
      string sServicesPath = string.Empty;
      int iWindowsMajorVer = 0;

      // Log identity information.
      oPrepareForGame.EventLogMessage = LOG_NORMAL_START_IDENTITY_INFO
                                      + oPrepareForGame.GetCurrentUserInfo();

      // Clear Screen.
      Console.Clear();

      // Write the program name and version.
      Console.WriteLine(MESSAGE_PROGRAM_NAME);
      Console.WriteLine(MESSAGE_PROGRAM_VERSION + Assembly.GetExecutingAssembly().GetName().Version.ToString());

      // ProcessArguments also returns the flag confirmations, so a non-empty result does not
      // always mean an error.
      if(sArgumentErrors.Length > 0)
      {
        // Show the argument errors on console.
        Console.WriteLine(sArgumentErrors);

        // Log the argument errrors.
        oPrepareForGame.EventLogMessage = LOG_NORMAL_START_WITH_ARGUMENTS
                                        + Environment.NewLine
                                        + sArgumentErrors;
      }
      else
      {
        // Log no arguments errors.
        oPrepareForGame.EventLogMessage = LOG_NORMAL_START_NO_ARGUMENTS;
      }

      // Show a "Loading..." message.
      oPrepareForGame.WriteMessageToConsole(MESSAGE_INITIALIZING);

      // Get the Startup log by trying to see whether it is the first time the application starts.
      sStart = oPrepareForGame.RegGetSetting(RegistrySetting.Startup).ToString();

      // Log application starting mode.
      oPrepareForGame.EventLogMessage = LOG_NORMAL_START_MODE + sStart;
      // Writes the accumulated lines (argument result, identity and start mode) as one event. The
      // next line clears them so they are not repeated.
      oPrepareForGame.WriteLog(oPrepareForGame.EventLogMessage,
                               EventLogEntryType.Information,
                               oPrepareForGame.GetIntEventID(LOG_EVENTID_START));
      oPrepareForGame.ResetEventLogMessage();

      // Get the current Windows Major Version.
      iWindowsMajorVer = oPrepareForGame.GetWindowsMajorVersion();

      // Only major version 10 is expected. Other versions only get a warning; the run still
      // continues.
      if(iWindowsMajorVer != 10)
      {
        // Log the current Windows version.
        oPrepareForGame.WriteLog(MESSAGE_WINDOWS_VERSION + iWindowsMajorVer.ToString(),
                                 EventLogEntryType.Warning);

        // Log the current Windows version.
        oPrepareForGame.WriteMessageToConsole(MESSAGE_WINDOWS_VERSION + iWindowsMajorVer.ToString());

        // Show a warning.
        oPrepareForGame.WriteMessageToConsole(ERROR_INVALID_WINDOWS_VERSION);
      }


      // Indicates whether to restore the Service configuration.
      bool bServiceKeyDoesNotExist = false;
      // Set only on the branch where the key already exists.
      int iServiceKeyValueCount;

      // Check whether the "Services" key exists.
      if (!RegistryHelper.SubkeyExists(RegistryHelper.RootKey.CurrentUser,
                                       REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM))
      {
        // Attempt to create the Services key.
        bServiceKeyDoesNotExist = RegistryHelper.CreateSubkey(RegistryHelper.RootKey.CurrentUser,
                                                              REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM);

        // Check for possible errors.
        if (RegistryHelper.ErrorOcurred)
        {
          // Write error to console.
          oPrepareForGame.WriteErrorToLog(RegistryHelper.ErrorNumber,
                                          RegistryHelper.ErrorMessage,
                                          Program.LOG_COMPONENT_REGISTRY_HELPER,
                                          oPrepareForGame.GetIntEventID(LOG_EVENTID_START));

          // Log that the key could not be created.
          oPrepareForGame.EventLogMessage = ERROR_CANNOT_CREATE_SERVICE_KEY;
        }
        else
        {
          // Log that the services key was created.
          oPrepareForGame.EventLogMessage = LOG_NORMAL_START_SERVICE_KEY_CREATED;
        }
      }
      else
      {
        // Check whether the count of values for the Services key is 1.
        iServiceKeyValueCount = RegistryHelper.GetValueCount(RegistryHelper.RootKey.CurrentUser,
                                                            REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM);

        // Log the situation.
        bServiceKeyDoesNotExist = (iServiceKeyValueCount <= 1);
        // A count of one or fewer is treated like a missing key, so the embedded service hive is
        // restored again.
        oPrepareForGame.EventLogMessage = LOG_NORMAL_START_SERVICE_KEY_COUNT + iServiceKeyValueCount.ToString();
      }

      // Check whether the services backup makes sense.
      if (bServiceKeyDoesNotExist)
      {
        // Show a messsage on the UI.
        oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_RESTORE_HIV);

        // Create the filename.
        sServicesPath = oPrepareForGame.GetAppDataFolder() + "\\" + FILE_PFGSERVICES + FILE_EXTENSION_HIV;

        // Attempt to generate the services file.
        try
        {
          // Write the file to disk.
          File.WriteAllBytes(sServicesPath, Properties.Resources.pfgWin10Services);

          // Log that the file was copied.
          oPrepareForGame.EventLogMessage = LOG_NORMAL_START_SERVICE_FILE_COPIED + sServicesPath;
        }
        catch (Exception oException)
        {
          // Show a message.
          oPrepareForGame.WriteErrorToLog(oException.HResult,
                                          oException.Message,
                                          string.Empty,
                                          oPrepareForGame.GetIntEventID(LOG_EVENTID_INITIALIZE_SERVICE_KEY));

          // Show a message on console.
          oPrepareForGame.AppendErrorMessageNoticeToConsole();
        }

        // Check whether the file was copied.
        if (File.Exists(sServicesPath))
        {
          // Restore the 'Services' key.
          RegistryHelper.RestoreRegistryKey(RegistryHelper.RootKey.CurrentUser,
                                            REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM,
                                            sServicesPath);

          // Log that the service was restored.
          oPrepareForGame.EventLogMessage = LOG_NORMAL_START_SERVICE_RESTORED;

          // Show a completed message in UI.
          oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);
        }
        else
        {
          // Log the error.
          oPrepareForGame.WriteLog(ERROR_FILE_DOES_NOT_EXIST + sServicesPath,
                                   EventLogEntryType.Error,
                                   oPrepareForGame.GetIntEventID(LOG_EVENTID_INITIALIZE_SERVICE_KEY));
        }
      }
      else
      {
        // Log that the Services hive was not restored.
        oPrepareForGame.EventLogMessage = LOG_NORMAL_START_SERVICE_FILE_NOT_RESTORED;
      }

      // Log the operation.
      oPrepareForGame.WriteLog(oPrepareForGame.EventLogMessage,
                               EventLogEntryType.Information,
                               oPrepareForGame.GetIntEventID(LOG_EVENTID_INITIALIZE_SERVICE_KEY));
      oPrepareForGame.ResetEventLogMessage();


      // The Startup setting drives the flow. A missing value is created as "0", so the first run
      // always shows the menu. Any value other than "0" or "1" skips both branches.
      switch (sStart)
      {
        // This is the first time/once the computer has been restored after playing.
        case NUMBER_ZERO:

          // Utility variables.
          bool bInvalidOption = true;
          string sAnswer;
          ProgramMode oProgramMode = ProgramMode.Gaming;
          string sStartOption = string.Empty;
          bool bOpenURLAndEnd = false;
          string sURL = string.Empty;

          // Request an option to the user.
          do
          {
            // Check whether the optoion was valid.
            if (!bInvalidOption)
            {
              // Warn that the option was not valid.
              oPrepareForGame.WriteMessageToConsole(ERROR_INVALID_OPTION_SELECTED);
            }

            // Write the options.
            Console.Write(MESSAGE_ENTER_OPTION);

            // Get the answer.
            sOption = Console.ReadLine();

            // Validate the answer.
            bInvalidOption = oPrepareForGame.IsEnteredOptionValid(sOption);
          } while (bInvalidOption == false);

          // Log selected option.
          oPrepareForGame.EventLogMessage = LOG_NORMAL_START_SELECTED_OPTION + sOption;

          // Utility variables.
          string sScheduledTaskUser;

          // Take measures according to the selected option.
          switch (sOption)
          {
            // The user is going to play.
            case NUMBER_ONE:

              // Save the current startup items.
              oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_SAVING_STARTUP_ITEMS);
              // The backup flag is true here. Each hive's Run key is exported to a .hiv file
              // before its values are moved, so the original entries survive if the move fails
              // partway.
              oPrepareForGame.RegMoveStartUpItems(Program.RegistryDirection.FromWindowsToProgram, true);
              oPrepareForGame.EventLogMessage = LOG_NORMAL_GAMING_REGISTRY_STARTUP_ITEMS_SAVED;
              oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

              // Save the current services state.
              oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_SAVING_SERVICES);
              // Must run before ChangeServiceStartMode(Gaming), because it records the Windows
              // start modes that option 2 later restores.
              oPrepareForGame.RegSaveServicesToProgramKey();
              oPrepareForGame.EventLogMessage = LOG_NORMAL_GAMING_SERVICES_SAVED;
              oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

              // Set the new application mode.
              oProgramMode = ProgramMode.Gaming;
              // Persisted as the Startup DWord. The task at next logon then takes the "1" branch.
              sStartOption = NUMBER_ONE;

              // Create the scheduled task that will start this application on every startup.
              oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_CREATING_SCHEDULED_TASK);

              // Read the 'user to run the scheduled task'.
              sScheduledTaskUser = oPrepareForGame.RegGetSetting(RegistrySetting.ScheduledTaskUser).ToString();

              // Check whether the user was specified.
              if (sScheduledTaskUser != string.Empty)
              {
                // Append the argument, without quotes that could break out of it.
                sScheduledTaskUser = " /ru \"" + sScheduledTaskUser.Replace(CHAR_DOUBLEQUOTE, string.Empty) + "\"";
              }
              else
              {
                // Empty the var
                sScheduledTaskUser = string.Empty;
              }

              // Build the arguments.
              sArguments = STRING_SCHTASKS_CREATE_ARGS_ONE
                         + sBaseDirectory
                         + STRING_SCHTASKS_CREATE_ARGS_TWO
                         + oPrepareForGame.GetVerboseLogArgument()
                         + STRING_SCHTASKS_CREATE_ARGS_THREE
                         + sScheduledTaskUser;

              // Log the arguments.
              oPrepareForGame.EventLogMessage = LOG_NORMAL_GAMING_SCHEDULED_TASK_ARGUMENTS + sArguments;

              // Create the scheduled task.
              Process.Start(FILE_SCHTASKS, sArguments);

              // Show a completed message in UI.
              oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

              break;

            // The user wants to restore the original computer state.
            case NUMBER_TWO:

              // Show a message on the UI.
              oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_RESTORING_STARTUP_ITEMS);

              // Restore the saved startup items.
              oPrepareForGame.RegMoveStartUpItems(Program.RegistryDirection.FromProgramToWindows, false);
              oPrepareForGame.EventLogMessage = LOG_NORMAL_RESTORE_STARTUP_ITEMS_SAVED;

              // Show a completed message in UI.
              oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

              // Show a message on the UI.
              oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_CLEANING_STARTUP_ITEMS);

              // Clean the registry program key.
              oPrepareForGame.RegClearSavedStartUpItems();
              oPrepareForGame.EventLogMessage = LOG_NORMAL_RESTORE_CLEAR_STARTUP_ITEMS;

              // Show a completed message in UI.
              oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

              // Set the new application mode.
              oProgramMode = ProgramMode.Normal;
              // Back to "0", so the next launch shows the menu again.
              sStartOption = NUMBER_ZERO;

              break;

            // The user is willing to donate.
            case NUMBER_THREE:

              // Open the PayPal page and end.
              bOpenURLAndEnd = true;

              // Specify the URL to open.
              sURL = URL_PAYPAL;

              break;

            // The user wants to report a bug or request a new feature.
            case NUMBER_FOUR:

              // Open the tickets page and end.
              bOpenURLAndEnd = true;

              // Specify the URL to open.
              sURL = URL_NEW_TICKET;

              break;
          }

          // Check whether we have to process.
          if (!bOpenURLAndEnd)
          {
            // Show a message on the UI.
            oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_CHANGE_SERVICE_START_MODE);

            // Change the services start mode.
            oPrepareForGame.ChangeServiceStartMode(oProgramMode);
            oPrepareForGame.EventLogMessage = LOG_NORMAL_COMMON_CHANGE_SERVICES_START_MODE;
            oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

            // Show a message on the UI.
            oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_SETTING_STARTUP_CONFIG);

            // Save the startup option.
            oPrepareForGame.RegSetSetting(RegistrySetting.Startup, sStartOption);
            oPrepareForGame.EventLogMessage = LOG_NORMAL_COMMON_STARTUP_VALUE + sStartOption;
            oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

            // Ask the user if he wants to restart the computer.
            oPrepareForGame.WriteMessageToConsole(MESSAGE_RESTART);
            // An empty answer counts as yes, matching the "(default y)" prompt.
            sAnswer = Console.ReadLine();

            // Check whether the user wants to reboot.
            if (sAnswer == string.Empty ||
                sAnswer.ToLower() == LETTER_Y ||
                sAnswer.ToLower() == WORD_YES)
            {
              // Get the countdown value from the config file.
              int iCountdown = int.Parse(oPrepareForGame.RegGetSetting(RegistrySetting.Countdown).ToString());

              // Inform the user that the computer will be rebooted after the countdown.
              Console.Write(MESSAGE_REBOOTING_IN, iCountdown);

              // Log the countdown.
              oPrepareForGame.EventLogMessage = LOG_NORMAL_COMMON_COUNTDOWN_VALUE + iCountdown.ToString();

              // Show a countdown on screen.
              for (int i = iCountdown; i >= 0; i--)
              {
                // Move to reposition the seconds.
                Console.CursorLeft = 25;

                // Write the seconds.
                Console.Write(i.ToString() + " ");

                // Wait for a second.
                Thread.Sleep(1000);
              }

              // Log the restart.
              oPrepareForGame.EventLogMessage = LOG_NORMAL_COMMON_RESTARTING;
              // Written before the shutdown call because the process may be ended by the restart.
              oPrepareForGame.WriteLog(oPrepareForGame.EventLogMessage,
                                       EventLogEntryType.Information,
                                       oPrepareForGame.GetIntEventID(LOG_EVENTID_CONFIGURE_SYSTEM_FROM_CONSOLE));
              oPrepareForGame.ResetEventLogMessage();

              // Reboot the computer.
              Process.Start(FILE_SHUTDOWN, STRING_SHUTDOWN_ARGS);
            }
            else
            {
              // Ending application.
              Environment.Exit(0);
            }
          }
          else
          {
            // Log the operation.
            oPrepareForGame.EventLogMessage = LOG_NORMAL_COMMON_OPENING_URL + sURL;
            oPrepareForGame.WriteLog(oPrepareForGame.EventLogMessage,
                                     EventLogEntryType.Information,
                                     oPrepareForGame.GetIntEventID(LOG_EVENTID_OPENURL));
            oPrepareForGame.ResetEventLogMessage();

            // Open the page and end.
            Process.Start(sURL);
          }

          // Finalize the application.

          break;

        // This is not the first time the application is run, and we are now automatically configuring the system after the shutdown.
        case NUMBER_ONE:

          // Stopping the services.
          oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_STOPPING_SERVICES);
          // Works from every subkey under the machine Services key, so the running state is
          // checked for each service against its current start mode.
          oPrepareForGame.StopServices();
          oPrepareForGame.EventLogMessage = LOG_NORMAL_STARTUP_SERVICES_PROCESSED;
          oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

          // Getting and killing the processes.
          oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_PROCESSING_PROCESSES);
          oPrepareForGame.ProcessProcesses();
          oPrepareForGame.EventLogMessage = LOG_NORMAL_STARTUP_PROCESSES_CHECKED;
          oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

          // Remove the scheduled task.
          oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_REMOVING_SCHEDULED_TASK);
          // The task is deleted during its own run, so it fires once per gaming preparation. This
          // call does not wait for schtasks.
          Process.Start(FILE_SCHTASKS, STRING_SCHTASKS_DELETE_ARGS);
          oPrepareForGame.EventLogMessage = LOG_NORMAL_STARTUP_SCHEDULED_TASK_REMOVED;
          oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);

          // Show a message on the UI.
          oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_SETTING_STARTUP_CONFIG);

          // Save the startup option.
          oPrepareForGame.RegSetSetting(RegistrySetting.Startup, NUMBER_ZERO);
          oPrepareForGame.EventLogMessage = LOG_NORMAL_STARTUP_STARTUP_VALUE + NUMBER_ZERO;
          oPrepareForGame.WriteLog(oPrepareForGame.EventLogMessage,
                                   EventLogEntryType.Information,
                                   oPrepareForGame.GetIntEventID(LOG_EVENTID_CONFIGURE_SYSTEM_AUTOMATICALLY));
          oPrepareForGame.ResetEventLogMessage();
          oPrepareForGame.AppendMessageToConsole(LOG_CONSOLE_DONE);
          
          break;
      }

      // Show a message on the UI.
      oPrepareForGame.WriteMessageToConsole(LOG_CONSOLE_APPLICATION_FINISHED);

      // Wait for the user confirmation.
      Console.ReadLine();

      // Log application end.
      oPrepareForGame.WriteLog(LOG_NORMAL_END_TERMINATED,
                               EventLogEntryType.Information,
                               oPrepareForGame.GetIntEventID(LOG_EVENTID_START));
    }


    /// <summary>
    /// Indicates whether the entered option is valid.
    /// </summary>
    /// <param name="Option">Option to validate.</param>
    /// <returns>true, if option is valid.</returns>
    private bool IsEnteredOptionValid(string Option)
    {
      // Exact match, with no trimming: " 1" or "1 " is rejected.
      return (Option == NUMBER_ONE ||
              Option == NUMBER_TWO ||
              Option == NUMBER_THREE ||
              Option == NUMBER_FOUR);
    }

    /// <summary>
    /// Gets the current Windows major version.
    /// </summary>
    /// <returns>Windows major version.</returns>
    private int GetWindowsMajorVersion()
    {
      // Utility variables.
      int iVersion = 0;
      // An empty string means the value was not found in the primary key.
      string sVersion = string.Empty;

      // Read the version number.
      sVersion = RegistryHelper.GetValue(RegistryHelper.RootKey.LocalMachine,
                                         REGISTRY_WINDOWS_VERSION_MAJOR,
                                         REGISTRY_WINDOWS_VALUE_CURRENT_MAJOR_VERSION);

      // Check whether no value was found.
      if (sVersion == string.Empty)
      {
        // Attempt to read the version number from the fallback key.
        sVersion = RegistryHelper.GetValue(RegistryHelper.RootKey.LocalMachine,
                                           REGISTRY_WINDOWS_VERSION_MAJOR_WOW64,
                                           REGISTRY_WINDOWS_VALUE_CURRENT_MAJOR_VERSION);

        // Store the value. A value missing here too leaves 0, which gets the version warning.
        int.TryParse(sVersion, out iVersion);
      }
      else
      {
        // Store the value.
        iVersion = int.Parse(sVersion);
      }

      return iVersion;
    }


    /// <summary>
    /// Gets information about the current user.
    /// </summary>
    /// <returns>Current user information.</returns>
    public string GetCurrentUserInfo()
    {
      // Stays empty when no identity is returned.
      string sInfo = string.Empty;

      // Get the current identity.
      WindowsIdentity oIdentity = WindowsIdentity.GetCurrent();

      // Check whether the identity exists.
      if (oIdentity != null)
      {
        // Put the identity on a principal.
        WindowsPrincipal oPrincipal = new WindowsPrincipal(oIdentity);

        // Create a string with all the claims.
        string sClaims = string.Empty;

        // Iterate all the claims of the principal.
        foreach (Claim oClaim in oPrincipal.Claims)
        {
          // Add a line to the string.
          sClaims += "\nClaim: Type:" + oClaim.Type
                  + " | Value:" + oClaim.Value
                  + " | ValueType:" + oClaim.ValueType
                  + " | Subject:" + oClaim.Subject
                  + " | Issuer:" + oClaim.Issuer
                  + " | OriginalIssuer:" + oClaim.OriginalIssuer;
        }

        // Return the claims.
        sInfo = sClaims;
      }

      return sInfo;
    }


    /// <summary>
    /// Processes the arguments and returns the errors.
    /// </summary>
    /// <param name="Arguments">Array of arguments.</param>
    /// <returns>Errors and messages about the incoming arguments.</returns>
    public string ProcessArguments(string[] Arguments)
    {
      // Example: args "/v /x /y" give: Invalid arguments: "/x","/y", a newline, then "Verbose log
      // enabled".
      string sErrors = string.Empty;
      string sInvalidArguments = string.Empty;
      string sSuccess = string.Empty;

      // Check whether there are arguments.
      if (Arguments.Length > 0)
      {
        // Iterate the arguments.
        for (int i = 0; i < Arguments.Length; i++)
        {
          // Validate the argument.
          switch (Arguments[i])
          {
            // Verbose log.
            case "/v":

              // Store the success.
              bVerboseLog = true;
              // Flags are case sensitive: "/V" falls to the default branch.
              sSuccess += MESSAGE_FLAG_ENABLE_VERBOSE + Environment.NewLine;

              break;

            // Text log.
            case "/t":

              // Store the success.
              bWriteTextLog = true;
              sSuccess += MESSAGE_FLAG_ENABLE_TEXTLOG + Environment.NewLine;

              break;

            // Invalid argument.
            default:

              // Store the error.
              sInvalidArguments += Program.CHAR_DOUBLEQUOTE + Arguments[i] + Program.CHAR_DOUBLEQUOTE + Program.CHAR_COMMA;

              break;
          }
        }
      }

      if (sInvalidArguments.Length > 0)
      {
        // Drops the trailing comma left by the last invalid argument.
        sErrors = Program.ERROR_INVALID_ARGUMENTS + sInvalidArguments.Substring(0, sInvalidArguments.Length - 1);
      }

      if (sSuccess.Length > 0)
      {
        // When there are no errors, the result starts with a newline before the flag lines.
        sErrors = sErrors + Environment.NewLine + sSuccess;
      }

      return sErrors;
    }


    /// <summary>
    /// Return the verbose argument.
    /// </summary>
    /// <returns>Verbose argument</returns>
    public string GetVerboseLogArgument()
    {
      // Return needed value.
      string sArg = string.Empty;

      // Passes the verbose flag to the scheduled run so the logon pass logs the same way. The
      // text-log flag is not passed on.
      if(bVerboseLog)
      {
        // The leading space separates the flag from the executable path inside the /tr value.
        sArg = " /v";
      }

      return sArg;
    }


    /// <summary>
    /// Gets the application folder from the user AppData folder.
    /// </summary>
    /// <returns>Path to the application folder.</returns>
    private string GetAppDataFolder()
    {
      // Build the folder pathname.
      string sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\PrepareForGame";

      // Check whether the folder exists.
      if (!Directory.Exists(sPath))
      {
        // Create the folder.
        Directory.CreateDirectory(sPath);
      }

      // Return to caller.
      return sPath;
    }


    /// <summary>
    /// Gets an error message formatted.
    /// </summary>
    /// <param name="Error">Error that was thrown.</param>
    /// <returns>Formatted error message.</returns>
    private string GetErrorMessageAsLine(Exception Error)
    {
      // Example: HResult -2147024891 with message "Access is denied." gives "Number: -2147024891 |
      // Error: Access is denied."
      return "Number: " + Error.HResult.ToString() + " " + CHAR_PIPE + " Error: " + Error.Message;
    }


    /// <summary>
    /// Writes a text message to the log file.
    /// </summary>
    /// <param name="message">Message to be written to the log file.</param>
    private void WriteTextLog(string message)
    {
      // Create the text writer.
      StreamWriter writer = new StreamWriter(Environment.CurrentDirectory
                                           + CHAR_BACKSLASH
                                           + STRING_PREPAREFORGAME
                                           + CHAR_DOT
                                           + DateTime.Now.Year.ToString()
                                           + CHAR_DOT
                                           + DateTime.Now.Month.ToString()
                                           + CHAR_DOT
                                           + DateTime.Now.Day.ToString()
                                           + FILE_EXTENSION_LOG,
                                             true);

      // Attempt to write the log.
      writer.WriteLine(GetTimeWithBrackets() + message);

      // Finish and dispose objects.
      writer.Close();
    }

    /// <summary>
    /// Writes error information to the console.
    /// </summary>
    /// <param name="Error">Error message to be displayed.</param>
    private void WriteErrorToConsole(string Error)
    {
      // Write the Error.
      Console.WriteLine(GetTimeWithBrackets() + Program.ERROR_HEADER + STRING_NEWLINE + ERROR_WAS + Error);
    }

    /// <summary>
    /// Writes a message to the console.
    /// </summary>
    /// <param name="Message">Message to be displayed.</param>
    private void WriteMessageToConsole(string Message)
    {
      // Write the message.
      Console.WriteLine(GetTimeWithBrackets() + Message);
    }

    /// <summary>
    /// Appends a message to the console in the same line.
    /// </summary>
    /// <param name="Message">Message to be appended.</param>
    private void AppendMessageToConsole(string Message)
    {
      // Write the message.
      Console.Write(Message);
    }

    /// <summary>
    /// Appends an error notice at the end of the console.
    /// </summary>
    private void AppendErrorMessageNoticeToConsole()
    {
      // Show a message on console.
      AppendMessageToConsole(Program.WORD_ERROR + Program.CHAR_DOT);
      // Completes the current line with "error." and then starts a new timestamped line.
      WriteMessageToConsole(LOG_CONSOLE_CHECK_EVENTLOG);
    }

    /// <summary>
    /// Returns the formatted time, enclosed in square brackets.
    /// </summary>
    /// <returns>Formatted time with square brackets.</returns>
    private string GetTimeWithBrackets()
    {
      // Example: "[09:05:03] ".
      return Program.CHAR_BRACKET_SQUARE_OPEN + this.GetFormatedTime() + Program.CHAR_BRACKET_SQUARE_CLOSE + Program.CHAR_SPACE;
    }

    /// <summary>
    /// Gets the current time in 24 hour format padded with zeros appropriately.
    /// </summary>
    /// <returns>Padded time in 24 hour format.</returns>
    private string GetFormatedTime()
    {
      // Each part reads DateTime.Now separately. A call that crosses a second or minute boundary
      // can mix values.
      return this.GetTimePadding(DateTime.Now.Hour.ToString())
             + Program.CHAR_COLON
             + this.GetTimePadding(DateTime.Now.Minute.ToString())
             + Program.CHAR_COLON
             + this.GetTimePadding(DateTime.Now.Second.ToString());
    }


    /// <summary>
    /// Pads a string to make it 2 characters long so it's easier to read the time.
    /// </summary>
    /// <param name="ToPad">The string to pad.</param>
    /// <returns>The padded string.</returns>
    private string GetTimePadding(string ToPad)
    {
      // Add the pad.
      string sPad = Program.NUMBER_ZERO + ToPad;

      // Shorten the string to 2 characters.
      return sPad.Substring(sPad.Length - 2, 2);
    }

    /// <summary>
    /// Puts a string between double-quotes if it contains spaces.
    /// </summary>
    /// <param name="ToQuote">The string to quote.</param>
    /// <returns>The (possibly modified) string.</returns>
    private string GetQuotedString(string ToQuote)
    {
      // Only a space triggers quoting. Tabs and existing quotes are left as they are.
      string sReturn = ToQuote;

      // If the string contains a space wrap it in double-quotes.
      if (ToQuote.IndexOf(' ') >= 0)
      {
        sReturn = "\"" + ToQuote + "\"";
      }

      // Return the string.
      return sReturn;
    }


    /// <summary>
    /// Gets the value of a setting from the registry.
    /// </summary>
    /// <param name="Setting">Setting to process.</param>
    /// <returns>Setting's value.</returns>
    private object RegGetSetting(RegistrySetting Setting)
    {
      // Setting data.
      object sValue = null;
      // Stays empty if a new enum member has no case here. The lookup would then use the default
      // value of the key.
      string sSetting = string.Empty;
      bool bSuccess = false;

      // Log measures.
      EventLogEntryType evType = EventLogEntryType.Information;
      bool bAborted = false;

      // Establish which setting was requested and configure the required operation.
      switch (Setting)
      {
        // The four cases must match the names in RegSetSetting and RegCreateSetting.
        case RegistrySetting.Countdown:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_COUNTDOWN;

          break;

        case RegistrySetting.ExcludedProcesses:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_EXCLUDEDPROCESSES;

          break;

        case RegistrySetting.ScheduledTaskUser:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_SCHEDULEDTASKUSER;

          break;

        case RegistrySetting.Startup:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_STARTUP;

          break;
      }

      // Log getting the setting value.
      EventLogMessage = LOG_VERBOSE_GETSETTING_GETTING + sSetting;

      // Check whether the setting exists.
      if (!RegistryHelper.ValueExists(RegistryHelper.RootKey.CurrentUser,
                                      REGISTRY_PROGRAM_PREPAREFORGAME,
                                      sSetting))
      {
        // Create the new setting and value.
        bSuccess = this.RegCreateSetting(Setting);

        // Log what happened.
        EventLogMessage = LOG_VERBOSE_GETSETTING_CREATE + bSuccess.ToString();
      }
      else
      {
        // No errors so far.
        bSuccess = true;
      }

      // Check whether no errors were found.
      if(bSuccess)
      {
        // Get the setting value from the registry.
        sValue = RegistryHelper.GetValue(RegistryHelper.RootKey.CurrentUser,
                                          REGISTRY_PROGRAM_PREPAREFORGAME,
                                          sSetting);

        // Check for errors.
        if (!RegistryHelper.ErrorOcurred)
        {
          // Log the value got.
          EventLogMessage = LOG_VERBOSE_GETSETTING_VALUE + sSetting + " = " + sValue.ToString();
        }
        else
        {
          // Log the error.
          WriteErrorToLog(RegistryHelper.ErrorNumber,
                          RegistryHelper.ErrorMessage,
                          Program.LOG_COMPONENT_REGISTRY_HELPER,
                          GetIntEventID(LOG_EVENTID_GET_SETTING));

          // Set the flag.
          bAborted = true;
        }
      }
      else
      {
        // Log the operation.
        sValue = null;

        // Set the flag.
        bAborted = true;
      }

      // Check whether the operation was aborted.
      if(bAborted)
      {
        // Select error event log type.
        evType = EventLogEntryType.Warning;

        // Log the abortion.
        EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
      }

      // Log the operation.
      WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_GET_SETTING), true);

      // Return
      return sValue;
    }


    /// <summary>
    /// Changes the value of a setting.
    /// </summary>
    /// <param name="Setting">Setting whose value will be changed.</param>
    /// <param name="Value">New Value.</param>
    private void RegSetSetting(RegistrySetting Setting,
                              string Value)
    {
      // Valor data.
      string sSetting = string.Empty;
      // The value is passed as a string together with this kind. For DWord settings, the string
      // must hold an integer such as "0" or "1".
      RegistryValueKind evSetting = RegistryValueKind.Unknown;

      // Log measures.
      bool bSuccess = false;
      EventLogEntryType evType = EventLogEntryType.Information;
      bool bAborted = false;

      // Establish how the value is created, and the type of valus is inserted according to the specified setting.
      switch (Setting)
      {
        case RegistrySetting.Countdown:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_COUNTDOWN;
          evSetting = RegistryValueKind.DWord;

          break;

        case RegistrySetting.ExcludedProcesses:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_EXCLUDEDPROCESSES;
          evSetting = RegistryValueKind.String;

          break;

        case RegistrySetting.ScheduledTaskUser:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_SCHEDULEDTASKUSER;
          evSetting = RegistryValueKind.String;

          break;

        case RegistrySetting.Startup:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_STARTUP;
          evSetting = RegistryValueKind.DWord;

          break;
      }

      // Log what will be saved.
      EventLogMessage = LOG_VERBOSE_SETSETTING_VALUE + sSetting + " (" + evSetting.ToString() + " = " + Value;

      // Check whether the setting does not exist.
      if (!RegistryHelper.ValueExists(RegistryHelper.RootKey.CurrentUser, REGISTRY_PROGRAM_PREPAREFORGAME, sSetting))
      {
        // Create the setting and value.
        bSuccess = this.RegCreateSetting(Setting);

        // Log that the setting was not existing and the operation to create it was performed.
        EventLogMessage = LOG_VERBOSE_SETSETTING_CREATE + bSuccess.ToString();
      }
      else
      {
        // No errors occurred.
        bSuccess = true;
      }

      // Check whether the setting was created.
      if (bSuccess)
      {
        // Save the setting.
        RegistryHelper.SetValue(RegistryHelper.RootKey.CurrentUser,
                                REGISTRY_PROGRAM_PREPAREFORGAME,
                                sSetting,
                                evSetting,
                                Value);

        // Check whether an error ocurred.
        if (!RegistryHelper.ErrorOcurred)
        {
          // Log that the setting was saved.
          EventLogMessage = LOG_VERBOSE_SETSETTING_SAVED;
        }
        else
        {
          // Log the error.
          WriteErrorToLog(RegistryHelper.ErrorNumber,
                          RegistryHelper.ErrorMessage,
                          Program.LOG_COMPONENT_REGISTRY_HELPER,
                          GetIntEventID(LOG_EVENTID_SET_SETTING));

          // Set the flag.
          bAborted = true;
        }
      }
      else
      {
        // Set the flag.
        bAborted = true;
      }

      // Check whether the operation was aborted.
      if (bAborted)
      {
        // Select error event log type.
        evType = EventLogEntryType.Warning;

        // Log the abortion.
        EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
      }

      // Log the operation.
      WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_SET_SETTING), true);
    }


    /// <summary>
    /// Creates a setting and value in the registry
    /// </summary>
    /// <param name="Setting">Setting & value to create.</param>
    private bool RegCreateSetting(RegistrySetting Setting)
    {
      // Valor data.
      string sSetting = string.Empty;
      // Each case here sets the default written the first time a setting is read or written.
      RegistryValueKind evSetting = RegistryValueKind.Unknown;
      string sValue = string.Empty;

      // Log measures.
      EventLogEntryType evType = EventLogEntryType.Information;
      bool bAborted = false;

      // Establish how the value is created, and the type of valus is inserted according to the specified setting.
      switch (Setting)
      {
        case RegistrySetting.Countdown:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_COUNTDOWN;
          evSetting = RegistryValueKind.DWord;
          // Default countdown in seconds before the restart.
          sValue = "15";

          break;

        case RegistrySetting.ExcludedProcesses:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_EXCLUDEDPROCESSES;
          evSetting = RegistryValueKind.String;
          sValue = Program.REGISTRY_PROGRAM_SETTING_VALUE_EXCLUDED_PROCESSES;

          break;

        case RegistrySetting.ScheduledTaskUser:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_SCHEDULEDTASKUSER;
          evSetting = RegistryValueKind.String;
          // Empty means the scheduled task is created without /ru.
          sValue = string.Empty;

          break;

        case RegistrySetting.Startup:

          sSetting = Program.REGISTRY_PROGRAM_SETTING_STARTUP;
          evSetting = RegistryValueKind.DWord;
          // "0" makes the first launch show the menu.
          sValue = NUMBER_ZERO;

          break;
      }

      // Log what setting/value and type will be created.
      EventLogMessage = LOG_VERBOSE_CREATESETTING_VALUE + sSetting + " (" + evSetting.ToString() + " = " + sValue;

      // Create a value.
      bool bSuccess = RegistryHelper.CreateValue(RegistryHelper.RootKey.CurrentUser,
                                                  Program.REGISTRY_PROGRAM_PREPAREFORGAME,
                                                  sSetting,
                                                  evSetting,
                                                  sValue);

      // Check whether the value was created.
      if (bSuccess)
      {
        // Log that the setting was created and value inserted.
        EventLogMessage = LOG_VERBOSE_CREATESETTING_CREATED;
      }
      else
      {
        // Log the error.
        WriteErrorToLog(RegistryHelper.ErrorNumber,
                        RegistryHelper.ErrorMessage,
                        Program.LOG_COMPONENT_REGISTRY_HELPER,
                        GetIntEventID(LOG_EVENTID_CREATE_SETTING));

        // Set the flag.
        bAborted = true;
      }

      // Check whether the operation was aborted.
      if (bAborted)
      {
        // Select error event log type.
        evType = EventLogEntryType.Warning;

        // Log the abortion.
        EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
      }

      // Log the operation.
      WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_CREATE_SETTING), true);

      // Return
      return bSuccess;
    }


    /// <summary>
    /// Cleans the registry program startup items.
    /// </summary>
    private void RegClearSavedStartUpItems()
    {
      // Clear HKCU.
      RegistryHelper.RemoveValuesFromKey(RegistryHelper.RootKey.CurrentUser,
                                         Program.REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKCU);

      // Clear HKLM.
      RegistryHelper.RemoveValuesFromKey(RegistryHelper.RootKey.CurrentUser,
                                         Program.REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKLM);

      // Clear HKLM Wow6432Node.
      RegistryHelper.RemoveValuesFromKey(RegistryHelper.RootKey.CurrentUser,
                                         Program.REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKLMWOW);
    }


    /// <summary>
    /// Moves the startup items from/to the registry. This overload is to be used when all registry keys are to be processed in the same direction.
    /// </summary>
    /// <param name="Direction">Moving direction.</param>
    /// <param name="Backup">Generate a backup HIV file.</param>
    private void RegMoveStartUpItems(RegistryDirection Direction,
                                      bool Backup)
    {
      // Move CU.
      this.RegMoveStartUpItems(Direction,
                                RegistryHelper.RootKey.CurrentUser,
                                Backup);

      // Move HKLM.
      this.RegMoveStartUpItems(Direction,
                                RegistryHelper.RootKey.LocalMachine,
                                Backup);

      // Move HKLMWow.
      this.RegMoveStartUpItems(Direction,
                                RegistryHelper.RootKey.LocalMachineWow,
                                Backup);
    }


    /// <summary>
    /// Moves the startup items from/to the registry.
    /// </summary>
    /// <param name="Direction">Moving direction.</param>
    /// <param name="RelevantKey">Applicable key.</param>
    /// <param name="Backup">Generate a backup.</param>
    private void RegMoveStartUpItems(RegistryDirection Direction,
                                     RegistryHelper.RootKey RelevantKey,
                                     bool Backup)
    {
      // Storage variables.
      RegistryHelper.RootKey regSource = RegistryHelper.RootKey.CurrentUser;
      // The program side is always HKCU; RelevantKey only chooses the Windows hive and the backup
      // subkey.
      RegistryHelper.RootKey regDestination = RegistryHelper.RootKey.CurrentUser;
      string sSourceKey = string.Empty;
      string sDestinationKey = string.Empty;
      // Stays empty if the root key is not one of the three cases, so values would go to or from
      // an empty key path.
      string sProgKey = string.Empty;

      // Log measures.
      EventLogEntryType evType = EventLogEntryType.Information;
      bool bAborted = false;

      // Select the program key.
      switch (RelevantKey)
      {
        case RegistryHelper.RootKey.CurrentUser:

          sProgKey = Program.REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKCU;

          break;
        case RegistryHelper.RootKey.LocalMachine:

          sProgKey = Program.REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKLM;

          break;
        case RegistryHelper.RootKey.LocalMachineWow:

          sProgKey = Program.REGISTRY_PROGRAM_KEY_STARTUP_ITEMS_HKLMWOW;

          break;
      }

      // Check whether we are restoring user settings or backing up the user settings openion.
      switch (Direction)
      {
        // Startu items to save.
        case RegistryDirection.FromWindowsToProgram:

          // Store the registry root key.
          regSource = RelevantKey;
          // Saving: the Windows Run key of the given hive is the source, and this hive's backup
          // subkey is the destination.
          regDestination = RegistryHelper.RootKey.CurrentUser;

          // Store the registry key of the Windows startup items.
          sSourceKey = REGISTRY_WINDOWS_RUN;

          // Store the program's destination key.
          sDestinationKey = sProgKey;

          break;

        // Startup items to restore.
        case RegistryDirection.FromProgramToWindows:

          // Store the registry root key.
          regSource = RegistryHelper.RootKey.CurrentUser;
          // Restoring: the values go back to the Run key of the hive they came from, so entries
          // never change hives.
          regDestination = RelevantKey;

          // Store the program's source key.
          sSourceKey = sProgKey;

          // Store the registry key of the Windows startup items.
          sDestinationKey = REGISTRY_WINDOWS_RUN;

          break;
      }

      // Log what's being attempted.
      EventLogMessage = LOG_VERBOSE_MOVESTARTUPITEMS_MOVING;
      // Each assignment appends a line, because EventLogMessage accumulates. All three lines end
      // up in the same entry.
      EventLogMessage = LOG_VERBOSE_MOVESTARTUPITEMS_SOURCE
                      + RegistryHelper.GetRootKeyAcronym(regSource)
                      + CHAR_BACKSLASH
                      + sSourceKey;
      EventLogMessage = LOG_VERBOSE_MOVESTARTUPITEMS_DESTINATION
                      + RegistryHelper.GetRootKeyAcronym(regDestination)
                      + CHAR_BACKSLASH
                      + sDestinationKey;

      // Check whether to back up the file.
      if (Backup)
      {
        // Backup the key.
        RegistryHelper.BackupRegistryKey(regSource,
                                         sSourceKey,
                                         this.GetAppDataFolder()
                                         + Program.CHAR_BACKSLASH
                                         + RegistryHelper.GetRootKeyAcronymForFile(regSource)
                                         + Program.WORD_RUN_CAMEL
                                         + Program.FILE_EXTENSION_HIV);

        // Log.
        EventLogMessage = LOG_VERBOSE_MOVESTARTUPITEMS_BACKUP;
      }

      // Move the registry startup items.
      RegistryHelper.MoveValues(regSource, sSourceKey, regDestination, sDestinationKey);

      // Check whether an error occurred.
      if (RegistryHelper.ErrorOcurred)
      {
        // Log the error.
        this.WriteErrorToLog(RegistryHelper.ErrorNumber,
                             RegistryHelper.ErrorMessage,
                             Program.LOG_COMPONENT_REGISTRY_HELPER,
                             GetIntEventID(LOG_EVENTID_MOVE_STARTUP_ITEMS));

        // Set the flag.
        bAborted = true;
      }

      // Check whether the operation was aborted.
      if (bAborted)
      {
        // Select error event log type.
        evType = EventLogEntryType.Warning;

        // Log the abortion.
        EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
      }

      // Log the operation.
      WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_MOVE_STARTUP_ITEMS), true);
    }



    /// <summary>
    /// Saves the current services' state to the registry.
    /// </summary>
    private void RegSaveServicesToProgramKey()
    {
      // Utility variables.
      string sName = string.Empty;
      // Set by the registry fallback through its out parameter. When it is true, the service is
      // not written to the program key.
      bool bSet = false;

      // Back up the Registry.
      RegistryHelper.BackupRegistryKey(RegistryHelper.RootKey.LocalMachine,
                                       REGISTRY_WINDOWS_KEY_SERVICES,
                                       this.GetAppDataFolder() + CHAR_BACKSLASH + WORD_SERVICES_CAMEL + FILE_EXTENSION_HIV);

      // Log the operation.
      EventLogMessage = LOG_VERBOSE_SAVESERVICES_BACKUP;

      // Iterate all the services.
      foreach (ServiceController oController in ServiceController.GetServices())
      {
        // Initialize the flag.
        bSet = false;

        // Get the service name.
        sName = oController.ServiceName;

        // Log the current service being processed.
        EventLogMessage = LOG_VERBOSE_SAVESERVICES_PROCESSING + sName;

        // Utility variables.
        ServiceStartMode evStartMode;
        string sValue;

        // Get the start mode.
        try
        {
          // Try to get the ServiceSafeHandle object. The SERVICE_QUERY_CONFIG access right is required
          // to call the QueryServiceConfig Win32 function, which is used by the ServiceHelper.GetServiceStartMode method.
          // Therefore, if an error ocurrs in SafeHandle, the error is known.
          System.Runtime.InteropServices.SafeHandle oHandle = oController.ServiceHandle;

          // Log that the *ServiceHandle was acquired (although not necessary, it is a nice-to-know info).
          EventLogMessage = LOG_VERBOSE_SAVESERVICES_SAFEHANDLE_ACQUIRED;

          // Release the handle, which was only taken to know the access right.
          oHandle.Dispose();

          // Get the start mode.
          evStartMode = ServiceHelper.GetServiceStartMode(oController);

          // Log the start mode.
          EventLogMessage = Program.LOG_VERBOSE_SAVESERVICES_SAFEHANDLE_START_MODE + this.GetStringFromStartModeEnum(evStartMode);
        }
        catch (Exception oException)
        {
          // Log the error.
          EventLogMessage = GetErrorMessageAsLine(oException);

          // Log the operation.
          EventLogMessage = LOG_VERBOSE_SAVESERVICES_REGISTRY_GETTING;

          // Get the start mode from the Registry.
          evStartMode = ServiceHelper.GetServiceStartModeFromRegistry(oController.ServiceName, out bSet);

          // Log the start mode.
          EventLogMessage = Program.LOG_VERBOSE_SAVESERVICES_REGISTRY_START_MODE + this.GetStringFromStartModeEnum(evStartMode);
        }

        // Check whether the flag was not setup.
        if (!bSet)
        {
          // Create the value.
          sValue = this.GetStringFromStartModeEnum(evStartMode);

          // Save the value to the Registry.
          RegistryHelper.SetValue(RegistryHelper.RootKey.CurrentUser,
                                  REGISTRY_PROGRAM_KEY_SERVICES_WINDOWS,
                                  sName,
                                  RegistryValueKind.DWord,
                                  sValue);

          // Log the value was set.
          EventLogMessage = Program.LOG_VERBOSE_SAVESERVICES_REGISTRY_VALUE_SET;
        }

        // Release the service controller.
        oController.Close();
      }

      // Log the operation.
      WriteLog(EventLogMessage, EventLogEntryType.Information, GetIntEventID(LOG_EVENTID_SAVE_SERVICES), true);
    }



    /// <summary>
    /// Returns the Start Mode in string form, according to the enum object.
    /// </summary>
    /// <param name="StartMode">Start Mode enum object.</param>
    /// <returns>Equivalent value in string.</returns>
    private string GetStringFromStartModeEnum(ServiceStartMode StartMode)
    {
      // Values follow the Windows service Start DWord: 2 is automatic, 3 is manual and 4 is
      // disabled. Boot and System modes map to an empty string.
      string sStartMode = string.Empty;

      switch(StartMode)
      {
        case ServiceStartMode.Manual:

          sStartMode = Program.NUMBER_THREE;

          break;

        case ServiceStartMode.Automatic:

          sStartMode = Program.NUMBER_TWO;

          break;

        case ServiceStartMode.Disabled:

          sStartMode = Program.NUMBER_FOUR;

          break;
      }

      // Return.
      return sStartMode;
    }



    /// <summary>
    /// Returns the Start Mode enum object from the in string value.
    /// </summary>
    /// <param name="StartMode">Start Mode to be converted to enum.</param>
    /// <returns>Equivalent value as an enum object.</returns>
    private ServiceStartMode GetStartModeFromString(string StartMode)
    {
      // Any unknown or empty input, including boot or system values, falls back to Disabled.
      ServiceStartMode evStartMode = ServiceStartMode.Disabled;

      switch(StartMode)
      {
        case Program.NUMBER_TWO:

          evStartMode = ServiceStartMode.Automatic;

          break;

        case Program.NUMBER_THREE:

          evStartMode = ServiceStartMode.Manual;

          break;

        case Program.NUMBER_FOUR:

          evStartMode = ServiceStartMode.Disabled;

          break;
      }

      // Return.
      return evStartMode;
    }



    /// <summary>
    /// Gets the service array.
    /// </summary>
    /// <param name="Mode">Program mode requested.</param>
    /// <returns>Array of services.</returns>
    private string[] GetServiceArray(ProgramMode Mode)
    {
      // Services array.
      string[] arrServices = new string[0];

      // Log measures.
      bool bAborted = false;
      EventLogEntryType evType = EventLogEntryType.Information;

      // Get the programa mode.
      this.EventLogMessage = Program.LOG_VERBOSE_GETSERVICEARRAY_MODE + Mode.ToString();

      // Assess whther the program is being started in Gaming, Normal or Windows mode.
      switch (Mode)
      {
        // Gaming list = program-saved list plus every name in the Windows list that is not yet in
        // it. Matching is exact and case sensitive. Example: saved {A,B} with Windows {B,C} gives
        // {A,B,C}.
        case ProgramMode.Gaming:

          // Log that Windows services are being acquired.
          this.EventLogMessage = LOG_VERBOSE_GETSERVICEARRAY_COMMON_WINDOWS;

          // Get the currently selected Windows Services.
          string[] arrCurWindowsServices = this.GetWindowServicesArray();

          // Check for errors.
          if (!RegistryHelper.ErrorOcurred)
          {
            // Log that program services are being acquired.
            this.EventLogMessage = LOG_VERBOSE_GETSERVICEARRAY_GAMING_PREPAREFORGAME;

            // Get the program-saved Windows Services.
            string[] arrProgramSavedServices = RegistryHelper.GetValues(RegistryHelper.RootKey.CurrentUser,
                                                                        REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM);

            // Check for errors.
            if (!RegistryHelper.ErrorOcurred)
            {
              // Iterate the currently selected Windows services.
              for (int i = 0; i < arrCurWindowsServices.Length; i++)
              {
                // Establish whether the service is to be appended to the saved service list.
                this.EventLogMessage = Program.LOG_VERBOSE_GETSERVICEARRAY_GAMING_SEARCHING + arrCurWindowsServices[i];

                // Search for the service in the program's services array.
                if (Array.LastIndexOf(arrProgramSavedServices, arrCurWindowsServices[i]) == -1)
                {
                  // Resize by +1 element.
                  Array.Resize(ref arrProgramSavedServices, arrProgramSavedServices.Length + 1);

                  // Append the new service.
                  arrProgramSavedServices[arrProgramSavedServices.Length - 1] = arrCurWindowsServices[i];

                  // Log the operation.
                  this.EventLogMessage = Program.LOG_VERBOSE_GETSERVICEARRAY_GAMING_ADDED;
                }
                else
                {
                  // Log the operation.
                  this.EventLogMessage = Program.LOG_VERBOSE_GETSERVICEARRAY_GAMING_NOT_FOUND;
                }
              }

              // Store the return value.
              arrServices = arrProgramSavedServices;
            }
            else
            {
              // Select error event log type.
              bAborted = true;
            }
          }
          else
          {
            // Select error event log type.
            bAborted = true;
          }

          break;

        // Normal returns only the Windows list saved by option 1, not the program list.
        case ProgramMode.Normal:

          // Log that Windows services are being acquired.
          this.EventLogMessage = LOG_VERBOSE_GETSERVICEARRAY_COMMON_WINDOWS;

          // Get the Windows Services.
          arrServices = this.GetWindowServicesArray();

          // Check for errors.
          if (RegistryHelper.ErrorOcurred)
          {
            // Select error event log type.
            bAborted = true;
          }

          break;

        // Takes every subkey name under Services, drivers included. Stopping those in StopServices
        // may throw and fall through to its command fallback.
        case ProgramMode.Windows:

          // Log that Windows services are being acquired.
          this.EventLogMessage = LOG_VERBOSE_GETSERVICEARRAY_WINDOWS_ACQUARING;

          // Get the Windows Services.
          arrServices = RegistryHelper.GetSubkeys(RegistryHelper.RootKey.LocalMachine, Program.REGISTRY_WINDOWS_KEY_SERVICES);

          // Check for errors.
          if (RegistryHelper.ErrorOcurred)
          {
            // Select error event log type.
            bAborted = true;
          }

          break;
      }

      // Check whether the operation was aborted.
      if (bAborted)
      {
        // Select error event log type.
        evType = EventLogEntryType.Warning;

        // Log the abortion.
        EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
      }

      // Log the operation.
      WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_GET_SERVICES_ARRAY), true);

      return arrServices;
    }


    /// <summary>
    /// Returns the names of the currently selected Windows Services.
    /// </summary>
    /// <returns>Currently selected Windows Services.</returns>
    private string[] GetWindowServicesArray()
    {
      // Return the values.
      return RegistryHelper.GetValues(RegistryHelper.RootKey.CurrentUser, Program.REGISTRY_PROGRAM_KEY_SERVICES_WINDOWS);
    }


    /// <summary>
    /// Changes the logon Startup Mode for the services.
    /// </summary>
    /// <param name="Mode">Application logon mode.</param>
    private void ChangeServiceStartMode(ProgramMode Mode)
    {
      // Log measures.
      bool bAborted = false;
      // Set once and never cleared, so one failure makes the final entry a warning.
      EventLogEntryType evType = EventLogEntryType.Information;

      // Get the service array.
      string[] arrServices = this.GetServiceArray(Mode);
      // Only the count is logged here; per-service lines follow in verbose mode.
      this.EventLogMessage = Program.LOG_VERBOSE_CHANGESERVICESTARTMODE_ACQUIRED + arrServices.Length.ToString();

      // Utility variables.
      bool bSet = false;
      string sStartMode;
      string sStartModeLocal;
      // Stays empty for Windows mode, which is never passed here.
      string sSubkey = string.Empty;
      string sRegKey = string.Empty;

      // Establish which subkey to read.
      switch (Mode)
      {
        case ProgramMode.Gaming:

          sSubkey = Program.REGISTRY_PROGRAM_KEY_SERVICES_PROGRAM;

          break;

        case ProgramMode.Normal:

          sSubkey = Program.REGISTRY_PROGRAM_KEY_SERVICES_WINDOWS;

          break;
      }

      // Log operation.
      EventLogMessage = LOG_VERBOSE_CHANGESERVICESTARTMODE_READING_KEY + sSubkey;

      // Iterate the list of services.
      for(int i = 0; i < arrServices.Length; i++)
      {
        // Initialize control variable.
        bSet = false;

        // Log the current service being processed.
        EventLogMessage = Program.LOG_VERBOSE_CHANGESERVICESTARTMODE_PROCESSING + arrServices[i];

        // Build he current service path to Start Mode key.
        sRegKey = REGISTRY_WINDOWS_KEY_SERVICES + CHAR_BACKSLASH + arrServices[i];

        // Get the currently configured start mode.
        sStartModeLocal = RegistryHelper.GetValue(RegistryHelper.RootKey.LocalMachine,
                                                  sRegKey,
                                                  WORD_START_CAMEL);

        // Check for errors.
        if(!RegistryHelper.ErrorOcurred)
        {
          // Get the saved start mode.
          sStartMode = RegistryHelper.GetValue(RegistryHelper.RootKey.CurrentUser,
                                               sSubkey,
                                               arrServices[i]);

          // Check for errors.
          if (!RegistryHelper.ErrorOcurred)
          {
            // Verify whether the start modes are equal. If they are the same a configuration will not be necessary.
            bSet = (sStartModeLocal != sStartMode);
          }
          else
          {
            // Set control variable.
            bSet = true;

            // Log the error.
            WriteErrorToLog(RegistryHelper.ErrorNumber,
                            RegistryHelper.ErrorMessage,
                            Program.LOG_COMPONENT_REGISTRY_HELPER,
                            GetIntEventID(LOG_EVENTID_CHANGE_SERVICES_START_MODE));

            // Log the operation.
            EventLogMessage = LOG_VERBOSE_CHANGESERVICESTARTMODE_GET_START_MODE_SAVED;
          }


          // Check whether the start mode is to be changed.
          if (bSet)
          {
            // Get the service controller.
            ServiceController oController = new ServiceController(arrServices[i]);

            // Log operation.
            EventLogMessage = LOG_VERBOSE_CHANGESERVICESTARTMODE_GET_START_MODE_CURRENT + sStartMode;

            // Change the start mode.
            try
            {
              // Change start mode.
              ServiceHelper.ChangeStartMode(oController, this.GetStartModeFromString(sStartMode));
            }
            catch(Exception oException)
            {
              // Log the error.
              WriteErrorToLog(oException.HResult,
                              oException.Message,
                              Program.LOG_COMPONENT_SERVICE_HELPER);

              // Log the operation.
              EventLogMessage = LOG_VERBOSE_CHANGESERVICESTARTMODE_REGISTRY;

              // Change the start mode through the registry, to the mode ChangeStartMode was given.
              RegistryHelper.SetValue(RegistryHelper.RootKey.LocalMachine,
                                      sRegKey,
                                      Program.WORD_START_CAMEL,
                                      RegistryValueKind.DWord,
                                      this.GetStringFromStartModeEnum(this.GetStartModeFromString(sStartMode)));

              // Check for any errors.
              if(RegistryHelper.ErrorOcurred)
              {
                // Log the eror.
                WriteErrorToLog(RegistryHelper.ErrorNumber,
                                RegistryHelper.ErrorMessage,
                                Program.LOG_COMPONENT_REGISTRY_HELPER,
                                GetIntEventID(LOG_EVENTID_CHANGE_SERVICES_START_MODE));

                // Set the flag.
                bAborted = true;
              }
            }

            // Release the service controller.
            oController.Close();

            // Re-initialize the flag.
            bSet = false;
          }
        }
        else
        {
          // Log the error.
          WriteErrorToLog(RegistryHelper.ErrorNumber,
                          RegistryHelper.ErrorMessage,
                          Program.LOG_COMPONENT_REGISTRY_HELPER,
                          GetIntEventID(LOG_EVENTID_CHANGE_SERVICES_START_MODE));

          // Set the flag.
          bAborted = true;
        }

        // Check whether the operation was aborted.
        if (bAborted)
        {
          // Select error event log type.
          evType = EventLogEntryType.Warning;

          // Log the abortion.
          EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
        }
        else
        {
          // Log that everything went is done.
          this.EventLogMessage = Program.LOG_VERBOSE_CHANGESERVICESTARTMODE_COMPLETED;
        }
      }

      // Log the operation.
      WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_CHANGE_SERVICES_START_MODE), true);
    }


    /// <summary>
    /// Stops the currently configured Windows services.
    /// </summary>
    private void StopServices()
    {
      // Get the service array.
      string[] arrServices = this.GetServiceArray(ProgramMode.Windows);
      // Every Services subkey is examined. Automatic services and those not running are left
      // alone.
      this.EventLogMessage = Program.LOG_VERBOSE_STOPSERVICES_ACQUIRED + arrServices.Length.ToString();

      // Utility variables.
      ServiceController oServiceController;
      // Holds the value from the previous service until the next read succeeds.
      ServiceStartMode evStartMode = ServiceStartMode.Disabled;

      // Iterate the list of services.
      for (int i = 0; i < arrServices.Length; i++)
      {
        // Write the current service being processed.
        EventLogMessage = LOG_VERBOSE_STOPSERVICES_PROCESSING + arrServices[i];

        // Get the servicec controller.
        oServiceController = new ServiceController(arrServices[i]);

        // Log the operation.
        EventLogMessage = Program.LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER;

        // Any exception in this block, including a service that does not exist or a stop timeout,
        // goes to the net stop fallback for that service.
        try
        {
          // Get the service start mode.
          evStartMode = ServiceHelper.GetServiceStartMode(oServiceController);

          // Log the operation.
          EventLogMessage = Program.LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER_START_MODE + evStartMode.ToString();

          // Check whether the start mode is not Automatic and the service is still running.
          if (evStartMode != ServiceStartMode.Automatic
           && oServiceController.Status == ServiceControllerStatus.Running)
          {
            // Log the operation.
            EventLogMessage = Program.LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER_STOPPING;

            // Stop the service.
            oServiceController.Stop();
            // WaitForStatus throws a timeout exception after 5 seconds, which sends a slow service
            // to the net stop fallback.
            oServiceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 5));

            // Log the operation.
            EventLogMessage = Program.LOG_VERBOSE_STOPSERVICES_SERVICECONTROLLER_STOPPED;
          }

        }
        catch (Exception oException)
        {
          // Log the error.
          WriteErrorToLog(oException.HResult,
                          oException.Message,
                          Program.LOG_COMPONENT_SERVICE_HELPER);

          // Log the operation.
          EventLogMessage = LOG_VERBOSE_STOPSERVICES_COMMAND_LINE;

          // Attempt to stop the service.
          ServiceHelper.ExecuteNetCommand(arrServices[i],
                                          ServiceHelper.NetCommand.Stop);
        }

        // Release the service controller.
        oServiceController.Close();
      }

      // Log the operation.
      WriteLog(EventLogMessage, EventLogEntryType.Information, GetIntEventID(LOG_EVENTID_STOP_SERVICES), true);
    }


    /// <summary>
    /// Stops the processes that are running on the computer according to the configured exception list.
    /// </summary>
    private void ProcessProcesses()
    {
      // Log.
      bool bAborted = false;
      // Becomes Warning after the first failed kill and stays that way.
      EventLogEntryType evType = EventLogEntryType.Information;

      // Get the names of the excluded processes.
      string[] arrProcessesExcluded = RegGetSetting(RegistrySetting.ExcludedProcesses).ToString()
                                                    .Split(CHAR_COMMA.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      // Log.
      this.EventLogMessage = Program.LOG_VERBOSE_PROCESSES_ACQUIRED_CONFIG + arrProcessesExcluded.Length.ToString();

      // Check whether there were excluded processes.
      if (arrProcessesExcluded.Length > 0)
      {
        // Get the list of processes.
        Process[] arrProcesses = Process.GetProcesses();

        // Log.
        this.EventLogMessage = Program.LOG_VERBOSE_PROCESSES_ACQUIRED_MEMORY + arrProcesses.Length.ToString();

        // Check whether there were processes.
        if (arrProcesses.Length > 0)
        {
          // Utility variables.
          bool bFound = false;

          // Iterate currently running processes.
          foreach (Process p in arrProcesses)
          {
            // A process that ended after the list was taken has no name left to read.
            string sProcessName;
            try
            {
              sProcessName = p.ProcessName;
            }
            catch (InvalidOperationException)
            {
              continue;
            }

            // Log.
            this.EventLogMessage = Program.LOG_VERBOSE_PROCESSES_CHECKING + sProcessName;

            // Initialize the flag.
            bFound = false;

            // Iterate the process name array cleaning.
            for (int i = 0; i < arrProcessesExcluded.Length; i++)
            {
              // Find the process in the array.
              bFound = (sProcessName == arrProcessesExcluded[i]);

              // Check whether the process was found.
              if(bFound)
              {
                // Log.
                 this.EventLogMessage = Program.LOG_VERBOSE_PROCESSES_EXCLUDED;

                // Break the loop.
                break;
              }
            }

            // Kill the process.
            if(!bFound)
            {
              // Kill the process.
              try
              {
                // Kill the process.
                p.Kill();

                // Log.
                this.EventLogMessage = Program.LOG_VERBOSE_PROCESSES_KILLED;
              }
              catch(Exception oException)
              {
                // Log the error.
                WriteErrorToLog(oException.HResult,
                                oException.Message);

                // Set the flag.
                bAborted = true;
              }
            }

            // Check whether the operation was aborted.
            if(bAborted)
            {
              // Select error event log type.
              evType = EventLogEntryType.Warning;

              // Log the abortion.
              EventLogMessage = Program.LOG_VERBOSE_ERROR_ABORTED;
            }
          }

          // Log
          WriteLog(EventLogMessage, evType, GetIntEventID(LOG_EVENTID_KILL_PROCESSES), true);
        }
      }
    }


    /// <summary>
    /// Creates the Event Log or Verify its existence.
    /// </summary>
    private void SetupEventLog()
    {
      // Store the Event Log source.
      EventLogHelper.Source = STRING_PREPAREFORGAME;

      // Check whether the Event Log source exists.
      if (!EventLogHelper.SourceExists())
      {
        // Create the source.
        EventLogHelper.CreateSource();

        // Log the cretation of the Event Log source.
        this.WriteLog(Program.LOG_NORMAL_START_EVENTLOG_SOURCE_CREATED,
                      EventLogEntryType.Information,
                      -1);
      }
    }


    /// <summary>
    /// Writes a log to the correct destination.
    /// </summary>
    /// <param name="Message">Log message.</param>
    /// <param name="Type">Log type.</param>
    /// <param name="EventID">Event ID.</param>
    /// <param name="IsVerboseMessage">Log as a verbose message.</param>
    private void WriteLog(string Message,
                          EventLogEntryType Type,
                          int EventID = -1,
                          bool IsVerboseMessage = false)
    {
      // Same as bVerboseLog or a non-verbose message: verbose entries are dropped unless /v was
      // given. The text log below ignores this filter.
      if (bVerboseLog || (!IsVerboseMessage && !bVerboseLog))
      {
        // Write the Log into the Event Log.
        if (EventID == -1)
        {
          // -1 means no specific ID and maps to event ID 0.
          EventLogHelper.WriteLog(Message, Type, Convert.ToInt32(LOG_EVENTID_START));
        }
        else
        {
          EventLogHelper.WriteLog(Message, Type, EventID);
        }

        // In verbose mode, reset the accumulator once written.
        if(bVerboseLog)
        {
          // Outside verbose mode the accumulator is only cleared by explicit ResetEventLogMessage
          // calls. Lines from a skipped verbose entry therefore carry over into the next written
          // entry.
          this.ResetEventLogMessage();
        }
      }

      // If the text file log is enabled, write the Log into the text file.
      if (bWriteTextLog)
      {
        // Receives every message, verbose or not, whenever /t was given.
        WriteTextLog(Message);
      }
    }


    /// <summary>
    /// Writes an error to the event log.
    /// </summary>
    /// <param name="Number">Number of error.</param>
    /// <param name="Message">Message of the error.</param>
    /// <param name="Component">Overrides component name formatting.</param>
    /// <param name="EventID">Specifies an event ID.</param>
    private void WriteErrorToLog(Int32 Number,
                                 string Message,
                                 string Component = "",
                                 int EventID = -1)
    {
      // Establish the log message.
      string sLog = string.Empty;

      // Populates header.
      sLog = Program.ERROR_HEADER;

      // Check whether the component was specified.
      if (Component != string.Empty)
      {
        // Swaps the header's final dot for " at Component." Example: "An error has ocurred at
        // RegistryHelper."
        sLog = sLog.Substring(0, sLog.Length - 1)
               + Program.CHAR_SPACE
               + Program.WORD_AT
               + Program.CHAR_SPACE
               + Component
               + Program.CHAR_DOT;
      }

      // Append the body.
      sLog += Environment.NewLine
             + Program.WORD_ERROR_CAMEL
             + Program.CHAR_SPACE
             + Program.WORD_NUMBER_CAMEL
             + Program.CHAR_COLON
             + Program.CHAR_SPACE
             + Number.ToString()
             + Environment.NewLine
             + Program.WORD_ERROR_CAMEL
             + Program.CHAR_SPACE
             + "Message"
             + Program.CHAR_COLON
             + Program.CHAR_SPACE
             + Message;

      // Write the log to the event Log.
      this.WriteLog(sLog,
                    EventLogEntryType.Error,
                    EventID);
    }

    /// <summary>
    /// Returns the numeric value of an event ID that is coded as a string.
    /// </summary>
    /// <param name="EventId">String with EventID.</param>
    /// <returns>Integer value for event id.</returns>
    private int GetIntEventID(string EventId)
    {
      // Throws for non-numeric input; all IDs passed here are numeric constants.
      return Int32.Parse(EventId);
    }


    /// <summary>
    /// Event Log message accumulator.
    /// </summary>
    public string EventLogMessage
    {
      // Return the accumulator.
      get
      {
        // Returns every line appended since the last reset.
        return sLogMessageAccumulator;
      }

      // Append all the messages to the accumulator.
      set
      {
        // Assignment appends instead of replacing, with a newline after each value. Reading it
        // back and assigning again would duplicate the text.
        sLogMessageAccumulator += value + Environment.NewLine;
      }
    }

    /// <summary>
    /// Restores the string accumulator.
    /// </summary>
    private void ResetEventLogMessage()
    {
      // Initialize the accumulator.
      sLogMessageAccumulator = string.Empty;
    }

    // Log accumulator.
    private string sLogMessageAccumulator = string.Empty;
  }
}
