using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid model for a Laplacian block. The executor reads these values by property name
    /// through ProjectManager.GetBlockParameter.
    /// </summary>
    public sealed class LaplacianBlockProperties
    {
        /// <summary>
        /// The executor accepts only 1, 3, 5 and 7 here and uses 1 for any other value.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Размер ядра")]
        [Description("Размер ядра оператора Лапласа. Допустимые значения: 1, 3, 5 и 7.")]
        public int KernelSize
        {
            get;
            set;
        }

        [Category("Градиент")]
        [DisplayName("Масштаб")]
        [Description("Множитель вычисленного результата. Стандартное значение — 1.")]
        public double Scale
        {
            get;
            set;
        }

        [Category("Градиент")]
        [DisplayName("Смещение")]
        [Description("Значение, добавляемое к результату вычисления. Обычно используется значение 0.")]
        public double Delta
        {
            get;
            set;
        }

        [Category("Входное изображение")]
        [DisplayName("Преобразовать в серый")]
        [Description("Если включено, цветное изображение автоматически преобразуется в оттенки серого перед вычислением.")]
        public bool ConvertToGray
        {
            get;
            set;
        }

        /// <summary>
        /// The enum name is mapped to the OpenCV BorderTypes member with the same name. A name with
        /// no match falls back to BorderTypes.Default.
        /// </summary>
        [Category("Границы изображения")]
        [DisplayName("Обработка границ")]
        [Description("Определяет способ вычисления отсутствующих пикселей за пределами изображения.")]
        public RotateBorderMode BorderMode
        {
            get;
            set;
        }

        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => "Лапласиан";

        /// <summary>
        /// This must equal LaplacianExecutor.BlockType, because that string ties a block to its
        /// executor.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => "Laplacian";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position
        {
            get;
        }
    }
}
