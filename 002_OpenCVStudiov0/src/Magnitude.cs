/*
 * Exposes a Magnitude block's settings for editing and computes its image result.
 * MagnitudeBlockProperties reads each parameter from ProjectManager when it is built and writes
 * each change straight back. MagnitudeExecutor reads the same keys with the same defaults: it
 * converts the input to grayscale, optionally applies a Gaussian blur, takes Sobel derivatives,
 * and returns their absolute value or magnitude as an 8-bit image.
 */
using System;
using System.ComponentModel;
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0
{
    public sealed partial class MagnitudeBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock block;

        public MagnitudeBlockProperties(ProjectManager projectManager, ProjectBlock block)
        {
            this.projectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
            this.block = block ?? throw new ArgumentNullException(nameof(block));

            // Values are loaded straight into the fields, so a stored value does not go through
            // the setters' adjustments. The keys and defaults here must match the ones
            // MagnitudeExecutor.Execute reads.
            direction = projectManager.GetBlockParameter(block.Id, "Direction", MagnitudeDirection.Both);
            kernelSize = projectManager.GetBlockParameter(block.Id, "KernelSize", 3);
            useBlur = projectManager.GetBlockParameter(block.Id, "UseBlur", true);
            blurSize = projectManager.GetBlockParameter(block.Id, "BlurSize", 3);
            scale = projectManager.GetBlockParameter(block.Id, "Scale", 1.0);
        }

        private MagnitudeDirection direction;
        private int kernelSize;
        private bool useBlur;
        private int blurSize;
        private double scale;

        [Category("Градиент")]
        [DisplayName("Направление")]
        public MagnitudeDirection Direction
        {
            get => direction;
            set
            {
                direction = value;
                Save(nameof(Direction), value);
            }
        }

        [Category("Sobel")]
        [DisplayName("Размер ядра")]
        public int KernelSize
        {
            get => kernelSize;
            set
            {
                // An even value is raised by one, and an odd value is raised to at least 3. For
                // example, 4 becomes 5 and 1 becomes 3. The adjusted value is the one that gets
                // saved.
                kernelSize = value % 2 == 0 ? value + 1 : Math.Max(3, value);
                Save(nameof(KernelSize), kernelSize);
            }
        }

        [Category("Размытие")]
        [DisplayName("Использовать Blur")]
        public bool UseBlur
        {
            get => useBlur;
            set
            {
                useBlur = value;
                Save(nameof(UseBlur), value);
            }
        }

        [Category("Размытие")]
        [DisplayName("Размер Blur")]
        public int BlurSize
        {
            get => blurSize;
            set
            {
                // Uses the same rule as KernelSize, so 2 is stored as 3.
                blurSize = value % 2 == 0 ? value + 1 : Math.Max(3, value);
                Save(nameof(BlurSize), blurSize);
            }
        }

        [Category("Sobel")]
        [DisplayName("Scale")]
        public double Scale
        {
            get => scale;
            set
            {
                scale = value;
                Save(nameof(Scale), value);
            }
        }

        private void Save(string name, object value)
        {
            // Every setter calls this, so each edit is written immediately under the property's
            // name.
            projectManager.SetBlockParameter(block.Id, name, value);
        }

        [Category("Блок")]
        [ReadOnly(true)]
        public string Name => block.Name;
    }

    public sealed partial class MagnitudeExecutor : IImageBlockExecutor
    {
        public string BlockType => "Magnitude";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            if (input.Empty())
                throw new InvalidOperationException("Magnitude: изображение пустое.");

            // Parameters are read again on every call, so changes saved by
            // MagnitudeBlockProperties take effect on the next run.
            var direction = projectManager.GetBlockParameter(
                block.Id,
                "Direction",
                MagnitudeDirection.Both);

            var kernelSize = projectManager.GetBlockParameter(
                block.Id,
                "KernelSize",
                3);

            var useBlur = projectManager.GetBlockParameter(
                block.Id,
                "UseBlur",
                true);

            var blurSize = projectManager.GetBlockParameter(
                block.Id,
                "BlurSize",
                3);

            var scale = projectManager.GetBlockParameter(
                block.Id,
                "Scale",
                1.0);

            using var work = new Mat();

            // Only 3-channel input is treated as BGR and converted to gray. Any other channel
            // count is copied unchanged.
            if (input.Channels() == 3)
                Cv2.CvtColor(input, work, ColorConversionCodes.BGR2GRAY);
            else
                input.CopyTo(work);

            if (useBlur)
            {
                // The blur runs in place on work. With both sigmas at 0, OpenCV derives sigma from
                // the kernel size.
                Cv2.GaussianBlur(
                    work,
                    work,
                    new Size(blurSize, blurSize),
                    0,
                    0,
                    BorderTypes.Reflect101);
            }

            using var dx = new Mat();
            using var dy = new Mat();

            if (direction == MagnitudeDirection.Both || direction == MagnitudeDirection.X)
            {
                // The output is 32-bit float, so negative gradients survive until ConvertScaleAbs.
                // Scale multiplies each derivative value.
                Cv2.Sobel(
                    work,
                    dx,
                    MatType.CV_32F,
                    1,
                    0,
                    kernelSize,
                    scale,
                    0,
                    BorderTypes.Reflect101);
            }

            if (direction == MagnitudeDirection.Both || direction == MagnitudeDirection.Y)
            {
                Cv2.Sobel(
                    work,
                    dy,
                    MatType.CV_32F,
                    0,
                    1,
                    kernelSize,
                    scale,
                    0,
                    BorderTypes.Reflect101);
            }

            // This new Mat is returned to the caller and is not disposed here.
            var result = new Mat();

            if (direction == MagnitudeDirection.Both)
            {
                using var magnitude = new Mat();
                // Computes sqrt(dx² + dy²) per pixel. For example, dx = 3 and dy = 4 give 5.
                Cv2.Magnitude(dx, dy, magnitude);
                // Takes the absolute value and saturates to 8-bit, so magnitudes above 255 become
                // 255.
                Cv2.ConvertScaleAbs(magnitude, result);
            }
            else if (direction == MagnitudeDirection.X)
            {
                Cv2.ConvertScaleAbs(dx, result);
            }
            else
            {
                // This branch is reached when direction is neither Both nor X, and only dy was
                // computed for it.
                Cv2.ConvertScaleAbs(dy, result);
            }

            return result;
        }
    }
}
