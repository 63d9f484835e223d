/*
 * Shows the AlignImage block's name and lets its interpolation mode be edited. Nothing is cached:
 * each get and set goes straight to the ProjectManager.
 */
using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AlignImageProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    public AlignImageProperties(ProjectManager projectManager, ProjectBlock block)
    {
        this.projectManager = projectManager;
        this.block = block;
    }

    [Category("Информация")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string Name => block.Name;

    [Category("Преобразование")]
    [DisplayName("Интерполяция")]
    public InterpolationFlags Interpolation
    {
        // Uses the same key and the same Linear default as AlignImageExecutor, so the value shown
        // is the one the warp will use.
        get => projectManager.GetBlockParameter(block.Id, "Interpolation", InterpolationFlags.Linear);
        set => projectManager.SetBlockParameter(block.Id, "Interpolation", value);
    }

    /// <summary>
    /// Fixed text only. The white fill is hard-coded in AlignImageExecutor and cannot be changed
    /// here.
    /// </summary>
    [Category("Преобразование")]
    [DisplayName("Заполнение")]
    [ReadOnly(true)]
    public string BorderColor => "Белый (255,255,255)";
}
