/*
 * Marks the project as modified and notifies listeners, raising ModifiedChanged before the
 * project-changed notification.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace OpenCVStudio_v0
{
    public sealed partial class ProjectManager
    {
        private void MarkAsChanged()
        {
            // Set before either event fires, so handlers already read true.
            IsModified = true;

            OnModifiedChanged();
            OnProjectChanged();
        }

        private void OnModifiedChanged()
            => ModifiedChanged?.Invoke(
                this,
                EventArgs.Empty);
    }
}
