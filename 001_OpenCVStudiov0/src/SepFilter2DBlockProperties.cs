/*
 * Holds the SepFilter2D block's kernel, which SepFilter2DExecutor reads under the name Kernel,
 * plus the catalog title as a read-only Name.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class SepFilter2DBlockProperties
    {
        [Category("Фильтр")]
        [DisplayName("Ядро")]
        public SepFilterKernel Kernel { get; set; } = new();

        [Category("Блок")]
        [ReadOnly(true)]
        public string Name =>
            OpenCvBlockCatalog.SepFilter2D.Title;
    }
}
