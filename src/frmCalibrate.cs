/*
 * An empty form type, kept by frmDSO in its Calibrate field.
 */
using System.Windows.Forms;

namespace MSO1800
{
    public class frmCalibrate : Form
    {
    }
}
