using OpenCvSharp;

namespace OpenCVStudio_v0
{
    internal sealed partial class PipelineContext : IDisposable
    {  
        /// <summary>
        /// Throws instead of returning null, so callers should check HasImage first.
        /// </summary>
        public Mat Image
        {
            get
            {
                if (Input == null)
                {
                    throw new ApplicationException(
                        "Текущая обработка отсутствует.");
                }

                return Input;
            }
        }

        /// <summary>
        /// A Mat that exists but is empty counts as having no image.
        /// </summary>
        public bool HasImage =>
            Input != null && !Input.Empty();

        public Mat? SecondImage
        {
            get;
            private set;
        }

        public bool HasSecondImage =>
            SecondImage != null && !SecondImage.Empty();

        public bool HasChannels =>
            _channels.Count > 0;

        public IReadOnlyList<Mat> Channels =>
            _channels;

        public ContourAreaData? ContourAreas
        {
            get;
            set;
        }

        public ArcLengthData? ArcLengths
        {
            get;
            set;
        }

        public BoundingRectData?
            BoundingRects { get; set; }

        public MinAreaRectData?
            MinAreaRects { get; set; }

        public MinEnclosingCircleData?
            MinEnclosingCircles
        { get; set; }

        public ConvexHullData? ConvexHulls
        { get; set; }

        public FitEllipseData? FitEllipses
        { get; set; }

        public TransformMatrixData?
            TransformMatrix { get; set; }

        public ContourData? Contours
        {
            get;
            set;
        }

        public string ResultText
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Заменяет текущее изображение.
        /// Старая обработка уничтожается.
        /// </summary>
        public void ReplaceImage(Mat newImage)
        {
            // Replacing an image with the same Mat is skipped, so it is never disposed while still
            // in use.
            if (Input == newImage)
            {
                return;
            }

            Input?.Dispose();

            Input = newImage;
        }

        /// <summary>
        /// Заменяет второе изображение.
        /// </summary>
        public void ReplaceSecondImage(
            Mat newImage)
        {
            // There is no same-instance check, so passing the current SecondImage disposes it.
            SecondImage?.Dispose();

            SecondImage = newImage;
        }

        /// <summary>
        /// Заменяет коллекцию каналов.
        /// Старые каналы уничтожаются.
        /// </summary>
        public void ReplaceChannels(
            IEnumerable<Mat> newChannels)
        {
            // The old channels are disposed before the new ones are added. The new Mats must not
            // include any of the old ones.
            foreach (Mat channel in _channels)
            {
                channel.Dispose();
            }

            _channels.Clear();
            _channels.AddRange(newChannels);
        }

        /// <summary>
        /// Передаёт владение текущей
        /// обработкой вызывающему коду.
        /// После вызова обработка должна
        /// уничтожить полученный Mat самостоятельно.
        /// </summary>
        public Mat DetachImage()
        {
            if (Input == null)
            {
                throw new ApplicationException(
                    "Текущая обработка отсутствует.");
            }

            Mat result = Input;

            // The reference is cleared, so Dispose will not free a Mat the caller now owns.
            Input = null;

            return result;
        }

        /// <summary>
        /// Frees the images and channels. Contour and measurement data are left as they are.
        /// </summary>
        public void Dispose()
        {
            Input?.Dispose();

            Input = null;

            SecondImage?.Dispose();

            SecondImage = null;

            foreach (Mat channel
                     in _channels)
            {
                channel.Dispose();
            }

            _channels.Clear();
        }
    }
}
