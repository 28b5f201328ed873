/*
 * Checks whether this computer meets the conditions for installing MONITOR and QUALITANCE, shows
 * the verdict in two rich text boxes, and appends every step to diagnostic.txt in the user's
 * Downloads folder. Window_Loaded calls iniWindow to write a waiting message, and ContentRendered
 * then calls startTest. startTest runs diagnosticTest, which chains the admin, SQLEXPRESS,
 * connection, service and domain probes, and passes the verdict to labelStyle. On failure,
 * labelStyle opens a FormSendLog window and an Explorer window on Downloads. The two
 * FlowDocuments, the log path and the single tracked FormSendLog are the state that these methods
 * share.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics; //para Exit App
using System.Diagnostics.Eventing.Reader;
using System.Management; //para deteccion de dominio
using System.Reflection;
using System.Data.SqlClient; //para deteccion instancia sql server
using System.DirectoryServices.AccountManagement;
using System.Security.Principal;
using Microsoft.Win32;

namespace PreInstallTest
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //memoria tipo documento para usar en el guardado de información de log----
        private System.Windows.Documents.FlowDocument fd;
        /// <summary>
        /// Document behind textBoxResult; writeLogMessage appends to it for any sender name other
        /// than textBoxInfo's.
        /// </summary>
        private System.Windows.Documents.FlowDocument fdResult;
        //----------------------------------------
        //Esta variable nos permite grabar en un fichero log en la pc actual-------
        private System.IO.StreamWriter sw;
        /// <summary>
        /// Full path of the log file, set once in the constructor and reopened in append mode by
        /// every writeLogFileMessage call.
        /// </summary>
        private string path;
        //--------------------------------------
        //Variable global que guarda la ventana del chio sendData-------
        private FormSendLog sendDataWindow;
        //--------------------------------------

        //-----constructor...................
        public MainWindow()
        {
            // Must run first, because textBoxInfo and textBoxResult only exist after the XAML is
            // loaded here.
            InitializeComponent();

            //El objeto FlowDocument guarda en memoria la información a guardar en el log----
            fd = new System.Windows.Documents.FlowDocument();
            // Both documents get the same font, so the info and result boxes render alike.
            fd.FontFamily = new System.Windows.Media.FontFamily("Arial");
            fd.FontSize = 14;
            fdResult = new System.Windows.Documents.FlowDocument();
            fdResult.FontFamily = new System.Windows.Media.FontFamily("Arial");
            fdResult.FontSize = 14;

            //Se informa al General Docs que su documento ahora es FlowDocument
            textBoxInfo.Document = fd;
            // From here on, paragraphs added to fd or fdResult show up directly in the two boxes.
            textBoxResult.Document = fdResult;

            // Expands to the profile folder followed by downloads\diagnostic.txt; the folder is
            // not created here, so writing assumes it exists.
            path = Environment.ExpandEnvironmentVariables("%userprofile%\\downloads\\") + "diagnostic.txt";
        }

        //Carga la ventana--..
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //el deployment checker SW se inicia al cargar la ventana----
            iniWindow();
        }

        //Cuando la ventana ya se muestra con el mensaje de espera, inicia el test--..
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // ContentRendered fires after the first render, so the waiting text from iniWindow is
            // visible before the test blocks the UI thread.
            startTest();
        }


        //Funciones y procedimientos del form principal
        //---------------------------------------------------------------

        #region Main function
        //Carga la ventana--..
        /// <summary>
        /// Sets the window title, writes the initial message and applies the initial result style.
        /// </summary>
        internal void iniWindow()
        {
            //titulo de la ventana--
            Title = string.Format("{0}", "InstalTestAlmenia");

            //inicia el mensaje en el tbGeneral
            writeLogMessage("", textBoxInfo.Name);
            // The empty lines are centered blank paragraphs that push the message down inside the
            // box.
            writeLogMessage("", textBoxInfo.Name);
            writeLogMessage("", textBoxInfo.Name);
            // Rendered bold and centered, as every writeLogMessage line is.
            writeLogMessage("Verifying if MONITOR and QUALITANCE software can be installed on this computer—please wait.", textBoxInfo.Name);
            writeLogMessage("", textBoxInfo.Name);

            //Initial Style label
            this.labelStyle(0);
        }

        /// <summary>
        /// Runs the whole diagnosis synchronously and then shows the verdict through labelStyle.
        /// </summary>
        internal void startTest()
        {
            // Called from ContentRendered on the UI thread, so Invoke runs the lambda inline and
            // the window stays unresponsive until it returns.
            this.Dispatcher.Invoke(() =>
            {
                // The wait cursor covers the 3 second pause plus every probe in diagnosticTest.
                this.Cursor = Cursors.Wait;
                //Waits 3 seg
                Thread.Sleep(3000);

                // diagnosticTest logs to the file only; the on-screen verdict comes from
                // labelStyle.
                if (diagnosticTest())
                {
                    // Level 2 shows the green success text; level 1 shows the orange failure text
                    // and opens the support windows.
                    labelStyle(2);
                }
                else
                {
                    labelStyle(1);
                }

                // A null cursor returns the window to its default cursor.
                this.Cursor = null;
            });
        }

        /// <summary>
        /// Decision tree: a non-admin user always fails. If SQLEXPRESS is registered, the test
        /// passes only when an integrated-security connection opens. If it is not registered, the
        /// test passes only when the machine is not domain-joined. Example: admin, no SQLEXPRESS
        /// entry, PartOfDomain false gives true.
        /// </summary>
        private bool diagnosticTest()
        {
            bool passedTest = false;

            // Passing true writes a date and time line before the start marker.
            writeLogFileMessage("******Ini test****", true);

            // Any exception inside IsCurrentUserAdmin is logged there and counts as not admin.
            if (IsCurrentUserAdmin())
            {
                writeLogFileMessage(string.Format("User administrator: {0}", "true"), false);
                if (isSQLServerOnSystem())
                {
                    writeLogFileMessage(string.Format("There's SQL server on system (local or remote): {0}", "true"), false);
                    // Opens and closes a connection to localhost\SQLEXPRESS; the cause of any
                    // failure is already logged inside.
                    if (isConnectionStdPossible())
                    {
                        writeLogFileMessage(string.Format("Is possible a SQLSERVER standard connection: {0}", "true"), false);
                        passedTest = true;
                    }
                    else
                    {
                        writeLogFileMessage(string.Format("Is possible a SQLSERVER standard connection: {0}", "false"), false);
                        // The service state only chooses which explanation is logged; passedTest
                        // ends false on both branches.
                        if (serverStatus())
                        {
                            writeLogFileMessage(string.Format("Server status: {0}", "is running."), false);
                            passedTest = false;
                        }
                        else
                        {
                            writeLogFileMessage(string.Format("Server status: {0}", "is paused or stoped."), false);
                            writeLogFileMessage("The server status is in paused or stoped. Please, change server status (running) and execute the test app. ", false);
                            passedTest = false;
                        }
                    }
                }
                else
                {
                    writeLogFileMessage(string.Format("There's SQL server on system (local or remote): {0}", "false"), false);
                    // Without a local SQLEXPRESS, a domain-joined machine fails and a workgroup
                    // machine passes.
                    if (isComputertDomainPart())
                    {
                        writeLogFileMessage(string.Format("Most likely, the computer is part of a client-server LAN: {0}", "true"), false);
                        passedTest = false;
                    }
                    else
                    {
                        writeLogFileMessage(string.Format("Most likely, the computer is part of a client-server LAN: {0}", "false"), false);
                        passedTest = true;
                    }
                }
            }
            else
            {
                writeLogFileMessage(string.Format("User administrator: {0}", "false"), false);
                writeLogFileMessage("The user is not administrator or cannot be determinated. To test, the user must be a computer administrator.", false);
                passedTest = false;
            }

            // This verdict line and the end marker are written to the file whatever the path
            // through the tree.
            if(passedTest)
                writeLogFileMessage("MONITOR and QUALITANCE can be installed in this computer.", false);
            else
                writeLogFileMessage("MONITOR and QUALITANCE cannot be installed in this computer with the current configuration.", false);
                

            // The end marker also gets a timestamp line because data is true.
            writeLogFileMessage("******End test****", true);

            // The same value decides between labelStyle 2 and 1 in startTest.
            return passedTest;
        }


        //Procedures or functions related with CUSTOMER side----
        internal bool IsDomainUserLocalAdmin(string domain, string username)
        {
            // Failures to reach the domain controller or to resolve the SID surface as exceptions
            // and end in the catch below.
            try
            {
                // Both contexts are disposed when the using block ends, including on the early
                // returns.
                using (PrincipalContext localMachine = new PrincipalContext(ContextType.Machine))
                using (PrincipalContext domainAd = new PrincipalContext(ContextType.Domain, domain))
                {
                    // From IsCurrentUserAdmin this receives the full WindowsIdentity name as it
                    // stands.
                    UserPrincipal user = UserPrincipal.FindByIdentity(domainAd, IdentityType.SamAccountName, username);

                    // Returns false before the group lookup, so a domain with no matching account
                    // never reaches the membership check.
                    if (user == null)
                    {
                        writeLogFileMessage("Domain user not found.", false);
                        return false;
                    }

                    // Looks the group up by its well-known SID, so a localized group name is found too.
                    GroupPrincipal grp = GroupPrincipal.FindByIdentity(localMachine, IdentityType.Sid, new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Value);

                    // Without the group no membership can be tested, so the result is false.
                    if (grp == null)
                    {
                        writeLogFileMessage("Local Administrators group not found.", false);
                        return false;
                    }

                    // Membership through groups nested in the local Administrators group also counts.
                    return grp.GetMembers(true).Any(member => member.Sid == user.Sid);
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace go to the file only; the screen shows just the final
                // verdict.
                writeLogFileMessage(string.Format("At IsDomainUserLocalAdmin: {0}", ex.Message), false);
                writeLogFileMessage(string.Format("At IsDomainUserLocalAdmin: {0}", ex.StackTrace), false);
                return false;
            }
        }
        /// <summary>
        /// Chooses one of three ways to test the current user against the local Administrators
        /// group: domain-joined machines use IsDomainUserLocalAdmin, names containing AzureAD are
        /// matched against direct group members, and other users go through their authorization
        /// groups or, if not found, the direct member list. Any exception outside the inner catches
        /// is logged and yields false.
        /// </summary>
        internal bool IsCurrentUserAdmin()
        {
            // Stays false unless one of the branches proves membership.
            bool passedTest = false;

            try
            {
                string currentUserName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                writeLogFileMessage("currentUserName: " + currentUserName, false);

                //check if computer is part of a work group or directory
                ManagementObject computerSystem = new ManagementObject("Win32_ComputerSystem.Name='" + Environment.MachineName + "'");
                // Logs domain, signed-in user and PartOfDomain for support; a missing property
                // throws here and lands in the outer catch.
                writeLogFileMessage(computerSystem["Domain"] + ", " + computerSystem["UserName"] + ", " + computerSystem["PartOfDomain"].ToString(), false);
                // Queries WMI again through isComputertDomainPart; a failure there counts as not
                // domain-joined.
                if (isComputertDomainPart())
                {
                    // The domain comes from WMI and the user is the process identity, currentUserName.
                    passedTest = IsDomainUserLocalAdmin((string)computerSystem["Domain"], currentUserName);
                }
                else
                {
                    // Machine context: lookups here search local accounts only.
                    PrincipalContext pcon = new PrincipalContext(ContextType.Machine);
                    using (pcon)
                    {
                        // Case-sensitive test on the full identity name, for example a prefix such
                        // as AzureAD\name.
                        if (currentUserName.Contains("AzureAD"))
                        {
                            // For AzureAD\Name this gives [0] AzureAD and [1] Name; only [1] is
                            // compared with members, and splitUserName is rebuilt for the log.
                            string[] splitUserAzure = currentUserName.Split('\\');
                            string splitUserName = splitUserAzure[0] + "\\" + splitUserAzure[1];
                            writeLogFileMessage(string.Format("UserName: {0}, Azure user ", splitUserName), false);

                            try
                            {
                                // A separate machine context, disposed at the end of this block.
                                using (PrincipalContext context = new PrincipalContext(ContextType.Machine))
                                {
                                    SecurityIdentifier adminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

                                    // Finding the group by well-known SID works whatever the
                                    // group's display language.
                                    GroupPrincipal adminGroup = GroupPrincipal.FindByIdentity(context, IdentityType.Sid, adminSid.Value);

                                    if (adminGroup == null)
                                    {
                                        passedTest = false;
                                    }

                                    // GetMembers() without recursion lists direct members only, so
                                    // membership through a nested group is not seen on this path.
                                    foreach (Principal member in adminGroup.GetMembers())
                                    {
                                        // Either the SAM account name or the display name matching
                                        // the short user name, ignoring case, counts as
                                        // membership.
                                        if (String.Equals(member.SamAccountName, splitUserAzure[1], StringComparison.OrdinalIgnoreCase) ||
                                            String.Equals(member.Name, splitUserAzure[1], StringComparison.OrdinalIgnoreCase))
                                        {
                                            passedTest = true;
                                            // The first match is enough, so the loop stops there.
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors here are logged and leave passedTest as it was, so the
                                // method returns false unless a match was already found.
                                writeLogFileMessage("Error checking group membership: " + ex.Message,false);
                            }
                        }
                        else
                        {
                            UserPrincipal up = UserPrincipal.FindByIdentity(pcon, currentUserName);
                            // Logs True when that lookup found nothing.
                            writeLogFileMessage("up: " + (up == null).ToString(), false);

                            // A name without a backslash makes splitUser[1] throw, which is logged
                            // by the outer catch and yields false.
                            string[] splitUser = currentUserName.Split('\\');
                            string splitUserName = splitUser[0] + "\\" + splitUser[1];

                            writeLogFileMessage("UserName: " + splitUserName, false);

                            if (up == null)
                            {
                                // Second attempt with only the part after the backslash.
                                up = UserPrincipal.FindByIdentity(pcon, splitUser[1]); //try to find if without samacountName
                            }

                            if (up != null)
                            {
                                // Disposes the principal once its groups have been read.
                                using (up)
                                {

                                    // GetAuthorizationGroups returns the user's security groups,
                                    // nested ones included, and SecurityIdentifier equality
                                    // compares SID values.
                                    passedTest = up.GetAuthorizationGroups().Any(group => group.Sid == new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null));
                                }
                            }
                            else
                            {
                                // Fallback for a user the machine context could not resolve: scan
                                // the group's direct members by name.
                                try
                                {
                                    using (pcon)
                                    {
                                        SecurityIdentifier adminSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);

                                        GroupPrincipal adminGroup = GroupPrincipal.FindByIdentity(pcon, IdentityType.Sid, adminSid.Value);

                                        if (adminGroup == null)
                                        {
                                            passedTest = false;
                                        }

                                        // Same name matching as the AzureAD branch, against
                                        // splitUser[1].
                                        foreach (Principal member in adminGroup.GetMembers())
                                        {
                                            if (String.Equals(member.SamAccountName, splitUser[1], StringComparison.OrdinalIgnoreCase) ||
                                                String.Equals(member.Name, splitUser[1], StringComparison.OrdinalIgnoreCase))
                                            {
                                                passedTest = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs and keeps passedTest false unless a match was found
                                    // before the error.
                                    writeLogFileMessage("Error checking group membership: " + ex.Message , false);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached on WMI, split or principal errors that no inner catch handled;
                // passedTest keeps its last value.
                writeLogFileMessage("User privileges can't be determinated: ",false);
                writeLogFileMessage(string.Format("At Is user administrator: {0}", ex.Message), false);
                writeLogFileMessage(string.Format("At Is user administrator: {0}", ex.StackTrace), false);
            }
            // True only when one of the membership checks matched.
            return passedTest;
        }
        /// <summary>
        /// Returns true only when HKLM lists a SQL Server instance named SQLEXPRESS; other instance
        /// names, or no SQL Server at all, give false.
        /// </summary>
        private bool isSQLServerOnSystem()
        {
            bool passedTest = false;

            try
            {
                // The 64-bit view is requested explicitly, so a 32-bit process still reads the
                // 64-bit registry rather than the WOW6432Node copy.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                // The SQLEXPRESS instance is listed here whatever its SQL Server version.
                using (RegistryKey key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", false))
                {
                    // A null key means no instance names are registered at all; a null value means
                    // no instance named SQLEXPRESS.
                    if (key != null && key.GetValue("SQLEXPRESS") != null)
                    {
                        passedTest = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Registry access errors are logged and count as no SQL Server.
                writeLogFileMessage("SQL SERVER in the system can't be determinated: " , false);
                writeLogFileMessage(string.Format("At SQL SERVER in the system: {0}", ex.Message), false);
                writeLogFileMessage(string.Format("At SQL SERVER in the system: {0}", ex.StackTrace), false);
            }

            return passedTest;
        }

        /// <summary>
        /// Reads PartOfDomain from Win32_ComputerSystem; if WMI fails, the error is logged and the
        /// machine is treated as a workgroup member.
        /// </summary>
        private bool isComputertDomainPart()
        {
            bool passedTest = false;
            try
            {
                //check if computer is part of a work group or directory
                ManagementObject computerSystem = new ManagementObject("Win32_ComputerSystem.Name='" + Environment.MachineName + "'");

                // The WMI value is a boxed bool, so the cast unboxes it; a null value throws and
                // is caught below.
                passedTest = (bool)computerSystem["PartOfDomain"];
            }
            catch (Exception ex)
            {
                writeLogFileMessage("Is the computer domain part can't be determinated: " , false);
                writeLogFileMessage(string.Format("At Is the computer domain part: {0}", ex.Message), false);
                writeLogFileMessage(string.Format("At Is the computer domain part: {0}", ex.StackTrace), false);
            }
            return passedTest;
        }

        /// <summary>
        /// Tries to open the master database of localhost\SQLEXPRESS with the process's Windows
        /// credentials; success means a standard connection works.
        /// </summary>
        private bool isConnectionStdPossible()
        {
            bool passedTest = false;
            // Integrated security=SSPI means no SQL login is used, so the result depends on the
            // Windows account running this app.
            string cs = @"Server=localhost\SQLEXPRESS;Integrated security=SSPI;database=master";                    
            SqlConnection mySqlConnection = new SqlConnection(cs);
                    
            try
            {                        
                // Open throws on a login, network or instance failure, so passedTest is set to
                // true only after it returns.
                mySqlConnection.Open();
                passedTest = true;
            }
            catch (Exception ex)
            {
                writeLogFileMessage("A standard connection is not possible:", false);
                writeLogFileMessage(string.Format("At Is a std connection possible: {0}", ex.Message), false);
                writeLogFileMessage(string.Format("At Is a std connection possible: {0}", ex.StackTrace), false);
            }
            finally
            {
                // Only an opened connection is closed here.
                if (passedTest)
                {
                    mySqlConnection.Close();
                }
            }

            return passedTest;
        }

        /// <summary>
        /// Scans installed services for the display name SQL Server (SQLEXPRESS) and returns true
        /// only if it is Running; a missing service or any other state gives false.
        /// </summary>
        private bool serverStatus()
        {
            bool passedTest = false;

            try
            {
                var services = ServiceController.GetServices();

                foreach (var service in services)
                {
                    // Exact, case-sensitive comparison with the display name, not the service
                    // name.
                    if (service.DisplayName == "SQL Server (SQLEXPRESS)")
                    {
                        if (service.Status == ServiceControllerStatus.Running)
                        {
                            passedTest = true;
                        }

                        // Stops at the first service with that name, whether or not it is running.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                writeLogFileMessage("Server status can't be determinated: ", false);
                writeLogFileMessage(string.Format("At Server status: {0}", ex.Message), false);
                writeLogFileMessage(string.Format("At Server status: {0}", ex.StackTrace), false);
            }

            return passedTest;
        }
        /// <summary>
        /// Appends one bold, centered line to fd when sender equals textBoxInfo's name, otherwise
        /// to fdResult.
        /// </summary>
        private void writeLogMessage(string mes, string sender)
        {
            // Invoke marshals calls from other threads onto the UI thread; on the UI thread it
            // runs inline.
            this.Dispatcher.Invoke(() =>
            {
            Run rText = new Run(mes);
            Paragraph par = new Paragraph(rText);
            // A zero margin keeps blank messages to one line of height, which the spacing in
            // iniWindow and labelStyle relies on.
            par.Margin = new Thickness(0, 0, 0, 0);
            par.TextAlignment = TextAlignment.Center;
            // The Run is already inside the paragraph, and the bold weight still applies because
            // it is set on the same object.
            rText.FontWeight = FontWeights.Bold;

            if (sender == textBoxInfo.Name)
            {
                //Agrega el texto a la vista
                fd.Blocks.Add(par);
            }
            else
                {
                    fdResult.Blocks.Add(par);
                }
            });
        }
        /// <summary>
        /// Opens diagnostic.txt in append mode for each message, creating it if absent, and writes
        /// an optional date and time line followed by the message.
        /// </summary>
        private void writeLogFileMessage(string mes, bool data)
        {
            // Runs on the UI thread like writeLogMessage, so file writes from the probes never
            // overlap.
            this.Dispatcher.Invoke(() =>
            {
            //Agrega el texto al txt
            sw = new StreamWriter(path, append: true);
            // Disposing the writer flushes and releases the file after every message, so the log
            // holds everything up to the last step if the app stops.
            using (sw)
            {
                // Only the start and end markers of diagnosticTest pass true.
                if(data)
                    sw.WriteLine(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());

                sw.WriteLine(mes);
            }
            });
        }

        /// <summary>
        /// Level 0 sets the waiting style, 1 writes the failure text in orange and opens the
        /// support windows, 2 writes the success text in green; any other value does nothing.
        /// </summary>
        private void labelStyle(int level)
        {
            switch (level)
            {
                case 0:
                    // FindResource throws if the key is missing; the as cast yields null if the
                    // resource is not a Style.
                    textBoxResult.Style = this.FindResource("processConfi") as Style;
                    break;

                case 1:
                    // Blank lines first, so the result text sits lower in the box, as in
                    // iniWindow.
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("MONITOR and QUALITANCE cannot be installed in this computer with the current configuration.", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("Please contact: support @vendor.example .", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("Attach the file diagnostic.txt(located in Downloads) to help with troubleshooting", textBoxResult.Name);


                    // The style is applied after the text, once the messages are in fdResult.
                    textBoxResult.Style = this.FindResource("rtbOrange") as Style;
                    // Opens the FormSendLog window and an Explorer window on Downloads so the user
                    // can attach diagnostic.txt.
                    sendDataToSupport();
                    break;

                case 2:
                    // Five blank lines, so the shorter success text sits lower than the failure
                    // text.
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("", textBoxResult.Name);
                    writeLogMessage("MONITOR and QUALITANCE can be installed on this computer.", textBoxResult.Name);
                    textBoxResult.Style = this.FindResource("rtbGreen") as Style;
                    break;
            }
        }

        /// <summary>
        /// Keeps a single FormSendLog: closes one found among the application's open windows and
        /// the tracked one, then shows a new window and opens the Downloads folder.
        /// </summary>
        internal void sendDataToSupport()
        {

            //First, close the existing sendDataWindow if it exists-----
            if (Application.Current.Windows.OfType<FormSendLog>().Any())
            {
                // First takes only one window; the Any check above ensures one exists.
                FormSendLog FormSendLogWindows = Application.Current.Windows.OfType<FormSendLog>().First();
                if (FormSendLogWindows != null)
                { FormSendLogWindows.Close(); }
            }
            // The tracked reference is cleared after closing, so the field only ever points to the
            // latest window.
            if (sendDataWindow != null)
            {
                sendDataWindow.Close(); // Close the previous instance if it exists
                sendDataWindow = null;
            }

            //Here iniciates the new sendDataWindow-----
            sendDataWindow = new FormSendLog();
            // Show is modeless, so the main window stays usable beside it.
            sendDataWindow.Show();
            // Opened after the window, so Explorer appears on top.
            openDocumentToShareFolder();

        }
        /// <summary>
        /// Starts Explorer with the Downloads folder as its argument, which opens a window on that
        /// folder.
        /// </summary>
        private void openDocumentToShareFolder()
        {
            //Abre la carpeta de descargas donde se guarda el fichero diagnostic.txt.
            Process.Start("explorer.exe", Environment.ExpandEnvironmentVariables("%userprofile%\\downloads\\"));
        }
        #endregion

        //----------------------------------------------Window events--------------------
        #region WindowsEvents
        //----------------------------------------------Close App--------------------
        //Cuando cierra la app, cierra la ventana FormSendLog si está abierta
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //First, close the existing sendDataWindow if it exists-----
            if (Application.Current.Windows.OfType<FormSendLog>().Any())
            {
                // Closes the first FormSendLog still open when the main window is closing.
                FormSendLog FormSendLogWindows = Application.Current.Windows.OfType<FormSendLog>().First();
                if (FormSendLogWindows != null)
                { FormSendLogWindows.Close(); }
            }
        }
        #endregion
    }
}
