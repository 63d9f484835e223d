/*
 * Property-grid editor that lets the user choose an image save path through a modal
 * SaveFileDialog, offering PNG, JPEG, BMP and TIFF filters.
 */
using System;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace OpenCVStudio_v0;

public sealed class FilePathEditor : UITypeEditor
{
    public override UITypeEditorEditStyle GetEditStyle(
        System.ComponentModel.ITypeDescriptorContext context)
    {
        // Modal style makes the property grid show a button that opens EditValue.
        return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(
        System.ComponentModel.ITypeDescriptorContext context,
        IServiceProvider provider,
        object value)
    {
        using var dialog = new SaveFileDialog();

        dialog.Filter =
            "PNG изображение|*.png|" +
            "JPEG изображение|*.jpg;*.jpeg|" +
            "BMP изображение|*.bmp|" +
            "TIFF изображение|*.tiff";

        dialog.Title =
            "Выберите файл для сохранения изображения";

        if (value is string currentPath &&
            !string.IsNullOrWhiteSpace(currentPath))
        {
            // Only the file name of the current path pre-fills the dialog; its folder is not
            // carried over.
            dialog.FileName =
                Path.GetFileName(currentPath);
        }

        // Cancelling returns the original value, so the property stays unchanged.
        return dialog.ShowDialog() == DialogResult.OK
            ? dialog.FileName
            : value;
    }
}
