using System;
using System.Collections.Generic;
using System.Linq;

using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Рабочее состояние pipeline.
    ///
    /// Главное изображение создаётся блоком источника изображения
    /// и передаётся следующим блокам цепочки.
    /// </summary>
    internal sealed class PipelineContext : IDisposable
    {
        // =========================================================
        // IMAGE
        // =========================================================

        private Mat? image;
        private Mat? secondImage;
        private List<Mat>? channels;

        /// <summary>
        /// Set once by Dispose; every public member checks it first, so no member can reach a Mat
        /// that has already been released.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Текущее основное изображение.
        ///
        /// Если блок источника изображения ещё не был выполнен,
        /// выбрасывается InvalidOperationException.
        /// </summary>
        public Mat Image
        {
            // Throws instead of returning null, so executors can use the image directly. Call
            // HasImage first when the image may not exist yet.
            get
            {
                ThrowIfDisposed();

                return image
                    ?? throw new InvalidOperationException(
                        "Основное изображение pipeline ещё не загружено.");
            }
        }

        /// <summary>
        /// Показывает, создано ли основное изображение.
        /// </summary>
        public bool HasImage
        {
            get
            {
                ThrowIfDisposed();

                // An image that exists but is empty counts as absent. The end-of-run check relies
                // on this too.
                return image is not null && !image.Empty();
            }
        }

        /// <summary>
        /// Вторичное изображение для бинарных операций
        /// и сравнений.
        /// </summary>
        public Mat SecondImage
        {
            get
            {
                ThrowIfDisposed();

                return secondImage
                    ?? throw new InvalidOperationException(
                        "Второе изображение pipeline ещё не загружено.");
            }
        }

        /// <summary>
        /// Показывает, создано ли второе изображение.
        /// </summary>
        public bool HasSecondImage
        {
            get
            {
                ThrowIfDisposed();

                // An empty second image also counts as absent, the same rule as for the main
                // image.
                return secondImage is not null && !secondImage.Empty();
            }
        }

        /// <summary>
        /// Показывает, содержит ли контекст коллекцию каналов Mat.
        /// </summary>
        public bool HasChannels
        {
            get
            {
                ThrowIfDisposed();

                // Null and an empty list both read as "no channels". ReplaceChannels never stores
                // an empty list.
                return channels is not null && channels.Count > 0;
            }
        }

        /// <summary>
        /// Доступ к коллекции одноканальных Mat.
        /// Новая коллекция передаётся через ReplaceChannels.
        /// </summary>
        public IReadOnlyList<Mat> Channels
        {
            get
            {
                ThrowIfDisposed();

                // Callers get the stored list itself through a read-only view, so a later
                // ReplaceChannels disposes the Mats they hold.
                return channels ?? throw new InvalidOperationException(
                    "Коллекция каналов ещё не создана.");
            }
        }

        // =========================================================
        // ANALYSIS RESULTS
        // =========================================================

        /// <summary>
        /// Последний результат анализа контуров.
        /// </summary>
        public ContourData? Contours { get; set; }

        /// <summary>
        /// Последний результат расчёта площадей контуров.
        /// </summary>
        public ContourAreaData? ContourAreas { get; set; }

        /// <summary>
        /// Последний результат расчёта длин контуров.
        /// </summary>
        public ArcLengthData? ArcLengths { get; set; }

        /// <summary>
        /// Последний результат построения bbox контуров.
        /// </summary>
        public BoundingRectData? BoundingRects { get; set; }

        /// <summary>
        /// Последний результат построения повёрнутых прямоугольников контуров.
        /// </summary>
        public MinAreaRectData? MinAreaRects { get; set; }

        /// <summary>
        /// Последний результат построения минимальных описанных кругов контуров.
        /// </summary>
        public MinEnclosingCircleData? MinEnclosingCircles { get; set; }

        /// <summary>
        /// Последний результат построения выпуклых оболочек контуров.
        /// </summary>
        public ConvexHullData? ConvexHulls { get; set; }

        /// <summary>
        /// Последний результат fitEllipse контуров.
        /// </summary>
        public FitEllipseData? FitEllipses { get; set; }

        /// <summary>
        /// Последний результат расчёта матрицы преобразования.
        /// </summary>
        public TransformMatrixData? TransformMatrix { get; set; }

        /// <summary>
        /// Текстовый результат pipeline.
        /// </summary>
        public string ResultText { get; set; } = string.Empty;

        /// <summary>
        /// The context starts with no image. Image and SecondImage throw until a source block
        /// stores one.
        /// </summary>
        public PipelineContext()
        {
            // Главное изображение создаётся позднее блоком источника изображения.
        }

        // =========================================================
        // IMAGE REPLACEMENT
        // =========================================================

        /// <summary>
        /// Заменяет основное изображение.
        ///
        /// Старое изображение безопасно освобождается.
        /// </summary>
        public void ReplaceImage(Mat newImage)
        {
            // Ownership of newImage passes to the context. It is released on the next replacement
            // or in Dispose, so the caller must not dispose it.
            ThrowIfDisposed();

            ValidateNewImage(newImage, nameof(newImage));

            // Passing the current image back must be a no-op. Without this check, the old-image
            // dispose below would release the Mat that was just stored.
            if (ReferenceEquals(image, newImage))
            {
                return;
            }

            // The new image is stored before the old one is released. This keeps the field from
            // pointing at a disposed Mat while Dispose runs.
            Mat? oldImage = image;

            image = newImage;

            oldImage?.Dispose();
        }

        /// <summary>
        /// Заменяет вторичное изображение.
        ///
        /// Старое изображение безопасно освобождается.
        /// </summary>
        public void ReplaceSecondImage(Mat newImage)
        {
            ThrowIfDisposed();

            ValidateNewImage(newImage, nameof(newImage));

            // Same rule as in ReplaceImage: storing the current second image again must not
            // dispose it.
            if (ReferenceEquals(secondImage, newImage))
            {
                return;
            }

            Mat? oldImage = secondImage;

            secondImage = newImage;

            oldImage?.Dispose();
        }

        /// <summary>
        /// Заменяет текущую коллекцию каналов.
        ///
        /// Предыдущая коллекция полностью освобождается: каждое изображение в ней
        /// уничтожается через Dispose, а сам список очищается.
        /// </summary>
        public void ReplaceChannels(IEnumerable<Mat> newChannels)
        {
            ThrowIfDisposed();

            if (newChannels is null)
            {
                throw new ArgumentNullException(paramName: nameof(newChannels));
            }

            // The sequence is copied once, so a lazy source is enumerated only one time and every
            // check below sees the same Mats.
            List<Mat> newChannelList = newChannels.ToList();

            if (newChannelList.Count == 0)
            {
                throw new ArgumentException(
                    "Коллекция каналов не может быть пустой.",
                    nameof(newChannels));
            }

            // All channels are checked before the old list is touched. One null or empty Mat
            // throws and leaves the current channels unchanged.
            foreach (Mat newChannel in newChannelList)
            {
                ValidateNewImage(newChannel, nameof(newChannels));
            }

            // The old channels are released only after validation. A Mat that the new list reuses
            // from the old one is taken out first, so it stays alive.
            channels?.RemoveAll(newChannelList.Contains);
            DisposeChannels();

            channels = newChannelList;
        }

        /// <summary>
        /// Передаёт владение основным изображением вызывающему коду
        /// и очищает внутреннюю ссылку контекста.
        /// Вызывающий код обязан освободить возвращённое изображение.
        /// </summary>
        public Mat DetachImage()
        {
            ThrowIfDisposed();

            // Throws if no image is held, including after a previous detach, so the image can be
            // handed out at most once.
            Mat detachedImage = image
                ?? throw new InvalidOperationException(
                    "Основное изображение pipeline не было создано.");

            // Clearing the field stops the context's Dispose from releasing the image the caller
            // now owns.
            image = null;

            return detachedImage;
        }

        /// <summary>
        /// Проверяет новое изображение.
        /// </summary>
        private static void ValidateNewImage(Mat newImage, string parameterName)
        {
            // Shared by all Replace methods: null and empty Mats are rejected before any stored
            // state changes.
            if (newImage is null)
            {
                throw new ArgumentNullException(parameterName);
            }

            if (newImage.Empty())
            {
                throw new ArgumentException(
                    "Нельзя установить пустое изображение.",
                    parameterName);
            }
        }

        /// <summary>
        /// Полностью освобождает элементы текущей коллекции каналов,
        /// а затем очищает саму коллекцию.
        /// </summary>
        private void DisposeChannels()
        {
            if (channels is null)
            {
                return;
            }

            foreach (Mat channel in channels)
            {
                channel.Dispose();
            }

            // The list is emptied and dropped, so HasChannels reads false and Channels throws
            // afterwards.
            channels.Clear();
            channels = null;
        }

        // =========================================================
        // DISPOSE
        // =========================================================

        private void ThrowIfDisposed()
        {
            ObjectDisposedException.ThrowIf(disposed, this);
        }

        /// <summary>
        /// Освобождает текущее изображение.
        ///
        /// Вызывать только тогда, когда результат pipeline больше не нужен.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            // Set first so a second Dispose call returns at once and nothing is released twice.
            disposed = true;

            image?.Dispose();
            image = null;
            secondImage?.Dispose();
            secondImage = null;
            DisposeChannels();
            Contours = null;
            ContourAreas = null;
            ArcLengths = null;
            BoundingRects = null;
            MinAreaRects = null;
            MinEnclosingCircles = null;
            ConvexHulls = null;
            FitEllipses = null;
            // Of the analysis results, only the transform matrix holds a Mat, so it is the only
            // one disposed here. The others are just dereferenced.
            TransformMatrix?.Matrix.Dispose();
            TransformMatrix = null;

            // Results are cleared so a disposed context keeps no data from the last run.
            ResultText = string.Empty;

            GC.SuppressFinalize(this);
        }
    }
}
