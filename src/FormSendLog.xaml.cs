using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace PreInstallTest
{
    /// <summary>
    /// Interaction logic for FormSendLog.xaml
    /// </summary>
    public partial class FormSendLog : Window
    {
        //memoria tipo documento para usar en el guardado de información de log----
        private FlowDocument myFlowDocument;
        //--------------------------------------

        //-----constructor...................
        public FormSendLog()
        {
            InitializeComponent();
            //El objeto FlowDocument guarda en memoria la información a guardar en el log----
            myFlowDocument = new System.Windows.Documents.FlowDocument();
        }

        //Carga la hentana de formsendlog--..
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //titulo de la ventana formsendlog--
            this.Title = string.Format("{0}", "InstalTestAlmenia");

            //Tamaño de la ventana--
            // Widens the window by 70 %: the default width of 450 becomes 450 * 0.7 + 450 = 765.
            Width = (int)((Width * 0.7) + Width);
            // Heightens the window by 40 %: the default height of 300 becomes 300 * 0.4 + 300 =
            // 420.
            Height = (int)((Height * 0.4) + Height);
            this.Top = 10;
            this.Left = 10;

            //Contenido del texto estructurado en Steps
            setHowto_2Content();
        }

        //Esta función es utilizada para mostrar el mensaje en el memo de share
        private void setConfindentialityAgreement()
        {
            Paragraph par = new Paragraph();

            Run proCaption = new Run();
            proCaption.Text = "CONFIDENTIALITY AGREEMENT: the information and data provided will be utilized exclusively for the purpose of delivering support to the individual or entity that submitted it. we guarantee that this information will not be disclosed to any external third parties. access to and use of the provided data within Almenia will be strictly limited to improving our software solutions and for the compilation of generalized statistics of usage parameters.";
            proCaption.FontWeight = FontWeights.Normal;
            par.Inlines.Add(proCaption);

            // The paragraph only goes into myFlowDocument, which no control in this window
            // displays.
            myFlowDocument.Blocks.Add(par);
        }

        //Esta función es utilizada para mostrar el mensaje en el memo de share
        private void setHowto_2Content()
        {
            // The 'as' cast yields null when the "rbtnWeb" resource is not a string, and the
            // TextBlock is then left blank.
            lines.Text = FindResource("rbtnWeb") as string;
        }
    }
}
