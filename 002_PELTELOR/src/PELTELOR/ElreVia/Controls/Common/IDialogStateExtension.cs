/*
 * Lets a dialog get and set extra state as string key-value pairs.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.Controls.Common {
    public interface IDialogStateExtension {
        Dictionary<string, string> GetAdditionalSettings();

        void SetAdditionalSettings(Dictionary<string, string> settings);
    }
}
