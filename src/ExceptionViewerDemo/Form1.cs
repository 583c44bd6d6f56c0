/*
 * Builds the main form around an ExceptionControl, loads an XML hints document and, if
 * constructing a SqlConnection throws, wraps that exception in three more, converts the chain into
 * SerializableException objects and shows it in the control before running the form.
 * OpenXMLHintFile must run before Show, because it fills the shared static mxmlHints.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ExceptionViewer;

namespace ExceptionViewer
{
    public class Form1 : System.Windows.Forms.Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Guards against components never having been assigned.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.Windows.Forms.MainMenu mainMenu1;

        public ExceptionControl excCo;

        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.excCo = new ExceptionControl();
            this.SuspendLayout();
            // 
            // excCo
            // 
            this.excCo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.excCo.Location = new System.Drawing.Point(0, 0);
            this.excCo.Name = "excCo";
            this.excCo.Size = new System.Drawing.Size(832, 429);
            this.excCo.TabIndex = 0;
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(832, 429);
            this.Controls.Add(this.excCo);
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);

        }
        [STAThread]
        static void Main()
        {

            Form1 mainfrm = new Form1();

            OpenXMLHintFile();


            try
            {
                // Application.Run is reached only from the catch below, so the window opens only
                // if this constructor throws.
                System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection("fdsafdfadfd");
            }
            catch (Exception exc)
            {
                // Nesting of the Exceptions
                Exception Exc1 = new Exception("First Nesting", exc);
                Exception Exc12 = new Exception("Second Nesting", Exc1);
                // The chain is Exc123, then Exc12, then Exc1, then the original, so conversion
                // yields four levels.
                Exception Exc123 = new Exception("Third Nesting", Exc12);

                try
                {
                    // Throw User Defined Exception
                    throw Exc123;
                }
                catch (Exception exc1)
                {
                    // Passing Exception Object
                    mainfrm.excCo.Show(ConvertException(exc1), null, mxmlHints);
                    Application.Run(mainfrm);
                }
            }
        }


        /// <summary>
        /// Copies type names, message and stack trace, then recurses into InnerException until it
        /// is null, so the result has one level per nested exception.
        /// </summary>
        public static SerializableException ConvertException(Exception exc)
        {

            //create new serializable exception
            SerializableException ser = new SerializableException();

            ser.FullName = exc.GetType().FullName;
            ser.Name = exc.GetType().Name;
            ser.Message = exc.Message;
            // Only thrown exceptions carry a trace here; Exc1 and Exc12 are never thrown, so
            // theirs stay null.
            ser.StackTrace = exc.StackTrace;

            //if inner exception is not null then get its reference
            if (exc.InnerException != null)
                ser.InnerException = ConvertException(exc.InnerException);

            return ser;
        }

        private static void OpenXMLHintFile()
        {
            // Get the folder where the executable exists
            string appPath = Path.GetDirectoryName(Application.ExecutablePath);

            // Get the name of the executable
            string appName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            // Try to get the hints file name from where the executable exists
            string xmlPathName = Path.Combine(appPath, appName) + "_Hints.xml";

            // If the hints file does not exists, try to get the file name from the parent folder
            if (!File.Exists(xmlPathName))
            {
                // Falls back one folder up, e.g. bin\Debug becomes bin; this second path is not
                // checked, so Load fails if it is also missing.
                appPath = Path.GetDirectoryName(appPath);
                xmlPathName = Path.Combine(appPath, appName) + "_Hints.xml";
            }

            // Open the XML file
            mxmlHints = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            mxmlHints.XmlResolver = null;
            mxmlHints.Load(xmlPathName);
        }

        private static System.Xml.XmlDocument mxmlHints;
    }
}
