using System;
using System.Drawing;
using System.Windows.Forms;

namespace adManager
{
    /// <summary>
    /// Main window: host and port, filled from the program's arguments when given, and one button
    /// that sets the proxy of every browser and shows each result.
    /// </summary>
    public class Form1 : Form
    {
        private TextBox textHost = new TextBox();
        private TextBox textPort = new TextBox();
        private Button buttonSet = new Button();
        private Label labelResult = new Label();

        public Form1(String[] args)
        {
            Text = "adManager";
            ClientSize = new Size(300, 150);

            Label labelHost = new Label();
            labelHost.Text = "Host";
            labelHost.SetBounds(10, 13, 40, 20);
            Label labelPort = new Label();
            labelPort.Text = "Port";
            labelPort.SetBounds(10, 43, 40, 20);

            textHost.Name = "textHost";
            textHost.SetBounds(60, 10, 230, 20);
            textPort.Name = "textPort";
            textPort.SetBounds(60, 40, 80, 20);
            buttonSet.Name = "buttonSet";
            buttonSet.Text = "Set proxy";
            buttonSet.SetBounds(150, 38, 140, 24);
            buttonSet.Click += new EventHandler(buttonSet_Click);
            labelResult.Name = "labelResult";
            labelResult.SetBounds(10, 75, 280, 65);

            if (args.Length > 0)
                textHost.Text = args[0];
            if (args.Length > 1)
                textPort.Text = args[1];

            Controls.AddRange(new Control[] { labelHost, textHost, labelPort, textPort, buttonSet, labelResult });
        }

        /// <summary>
        /// An empty host or port, or port 0, turns the proxies off: InetBrowser decides.
        /// </summary>
        private void buttonSet_Click(object sender, EventArgs e)
        {
            InetBrowser browser = new InetBrowser();
            labelResult.Text = "Internet Explorer: " + browser.SetIeProxy(textHost.Text, textPort.Text)
                + "\nFirefox: " + browser.SetFirefoxProxy(textHost.Text, textPort.Text)
                + "\nOpera: " + browser.SetOperaProxy(textHost.Text, textPort.Text);
        }
    }
}
