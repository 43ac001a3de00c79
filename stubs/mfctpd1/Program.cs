// Stand-in for the order-detail program mfctpd1.exe, which is not part of this project: it
// appends its arguments to mfctpd1.log beside itself and shows which order it was asked to open.
using System;
using System.IO;
using System.Windows.Forms;

class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string text = string.Join(" ", args);
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mfctpd1.log"), text + Environment.NewLine);
        MessageBox.Show(text, "mfctpd1");
    }
}
