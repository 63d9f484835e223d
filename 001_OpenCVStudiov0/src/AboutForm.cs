/*
 * When disposing is true, frees logoImage and components; the base Form cleanup runs in both
 * cases.
 */
using System.Windows.Forms;

namespace OpenCVStudio_v0;

public partial class AboutForm : Form
{
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            logoImage?.Dispose();
            components?.Dispose();
        }
        base.Dispose(disposing);
    }
}
