/*
 * Runs a project's blocks in their Order sequence against one PipelineContext and packages what is
 * left as a PipelineExecutionResult. Executors are registered once in the constructor into four
 * maps keyed by block type, ignoring case. Each block goes to the first map that knows its type,
 * searched in a fixed order. Image executors receive the current main image and return a new Mat
 * that replaces it; the other three kinds act on the context directly and are then checked for the
 * images they must leave. At the end the main image is detached from the context, so it survives
 * the context's disposal and passes to the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Holds no per-run state of its own: each ExecuteAll or ExecuteToBlock call builds and
    /// disposes its own context, and only the executor maps and the project manager are shared
    /// between runs.
    /// </summary>
    public sealed class PipelineExecutor
    {
        /// <summary>
        /// Passed to every executor call and queried for the open project before each run.
        /// </summary>
        private readonly ProjectManager projectManager;
        /// <summary>
        /// Executors that turn the current main image into a new Mat. All four maps use
        /// OrdinalIgnoreCase, so a type such as "Erode" and "erode" name the same entry.
        /// </summary>
        private readonly Dictionary<string, IImageBlockExecutor>
            imageExecutors;
        /// <summary>
        /// Executors that are given the whole context rather than one image; after each one runs,
        /// ValidatePipelineBlockResult checks the context.
        /// </summary>
        private readonly Dictionary<string, IPipelineBlockExecutor>
            pipelineExecutors;
        /// <summary>
        /// Executors of the two-output kind, also followed by ValidatePipelineBlockResult, whose
        /// ChannelSelector rule demands both a main and a second image.
        /// </summary>
        private readonly Dictionary<string,
            ITwoOutputPipelineBlockExecutor> twoOutputExecutors;
        /// <summary>
        /// Executors of the channel-collection kind, run on the context like the two previous
        /// kinds.
        /// </summary>
        private readonly Dictionary<string, IChannelCollectionBlockExecutor>
            channelCollectionExecutors;

        /// <summary>
        /// The maps are created before the Register calls because those calls add into them. A null
        /// executor, a blank block type, or a type already present in the same map throws, and the
        /// executor cannot be constructed.
        /// </summary>
        public PipelineExecutor(ProjectManager projectManager)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));

            imageExecutors =
                new Dictionary<string, IImageBlockExecutor>(
                    StringComparer.OrdinalIgnoreCase);

            pipelineExecutors =
                new Dictionary<string, IPipelineBlockExecutor>(
                    StringComparer.OrdinalIgnoreCase);
            twoOutputExecutors =
                new Dictionary<string,
                    ITwoOutputPipelineBlockExecutor>(
                        StringComparer.OrdinalIgnoreCase);


            channelCollectionExecutors =
                new Dictionary<string, IChannelCollectionBlockExecutor>(
                    StringComparer.OrdinalIgnoreCase);

            // Registration order does not affect dispatch. A type repeated within one map fails
            // here. The same type placed in two different maps is accepted, and the map that
            // ExecuteBlock searches first wins.
            RegisterImageExecutors();

            RegisterPipelineExecutors();
            RegisterTwoOutputExecutors();
            RegisterChannelCollectionExecutors();
        }

        /// <summary>
        /// Runs every enabled block. The returned result owns its image, so the caller should
        /// dispose it.
        /// </summary>
        public PipelineExecutionResult ExecuteAll()
        {
            return ExecuteInternal(stopAfterBlockId: null);
        }

        /// <summary>
        /// Runs enabled blocks up to and including the one with blockId. Guid.Empty is rejected. An
        /// id that matches no enabled block never stops the loop, so the whole pipeline runs.
        /// </summary>
        public PipelineExecutionResult ExecuteToBlock(Guid blockId)
        {
            if (blockId == Guid.Empty)
                throw new ArgumentException("Не указан идентификатор блока.", nameof(blockId));

            return ExecuteInternal(blockId);
        }
        /// <summary>
        /// Same checks as the other Register methods, against twoOutputExecutors. A false return
        /// from TryAdd for an existing type becomes an exception instead of silently keeping the
        /// first executor.
        /// </summary>
        private void RegisterTwoOutputExecutor(
            ITwoOutputPipelineBlockExecutor executor)
        {
            if (executor is null)
            {
                throw new ArgumentNullException(nameof(executor));
            }

            if (string.IsNullOrWhiteSpace(executor.BlockType))
            {
                throw new ArgumentException(
                    "Исполнитель не указал тип блока.",
                    nameof(executor));
            }

            if (!twoOutputExecutors.TryAdd(
                    executor.BlockType,
                    executor))
            {
                throw new InvalidOperationException(
                    "Исполнитель блока «" + executor.BlockType
                    + "» уже зарегистрирован.");
            }
        }

        /// <summary>
        /// Fills imageExecutors. Any two executors here whose block types are equal under
        /// OrdinalIgnoreCase make the constructor throw.
        /// </summary>
        private void RegisterImageExecutors()
        {
            RegisterImageExecutor(new ColorChannelExecutor());
            RegisterImageExecutor(new CvtColorExecutor());
            RegisterImageExecutor(new DemosaicingExecutor());
            RegisterImageExecutor(new ExtractChannelExecutor());
            RegisterImageExecutor(new ApplyColorMapExecutor());
            RegisterImageExecutor(new ConvertScaleAbsExecutor());
            RegisterImageExecutor(new BlurExecutor());
            RegisterImageExecutor(new BoxFilterExecutor());
            RegisterImageExecutor(new SimpleThresholdExecutor());
            RegisterImageExecutor(new InRangeExecutor());

            // Морфология и утончение
            RegisterImageExecutor(new ErodeExecutor());
            RegisterImageExecutor(new DilateExecutor());
            RegisterImageExecutor(new AdaptiveThresholdExecutor());

            RegisterImageExecutor(new MorphologyExecutor());

            // Отдельные типы блоков морфологии передают
            // фиксированный режим операции через адаптер.
            RegisterImageExecutor(new MorphologyBlockExecutorAdapter(
                "MorphologyOpen",
                MorphologyOperationMode.Open));

            RegisterImageExecutor(new MorphologyBlockExecutorAdapter(
                "MorphologyClose",
                MorphologyOperationMode.Close));

            RegisterImageExecutor(new MorphologyBlockExecutorAdapter(
                "MorphologyGradient",
                MorphologyOperationMode.Gradient));

            RegisterImageExecutor(new ThinningExecutor());


            // Операции с изображениями и матрицами
            RegisterImageExecutor(new BitwiseNotExecutor());
            RegisterImageExecutor(new AddScalarExecutor());
            RegisterImageExecutor(new SubtractScalarExecutor());
            RegisterImageExecutor(new MultiplyScalarExecutor());
            RegisterImageExecutor(new DivideScalarExecutor());
            RegisterImageExecutor(new PowExecutor());
            RegisterImageExecutor(new SqrtExecutor());
            RegisterImageExecutor(new AbsExecutor());
            RegisterImageExecutor(new CannyExecutor());
            RegisterImageExecutor(new EqualizeHistExecutor());
            RegisterImageExecutor(new ClaheExecutor());
            RegisterImageExecutor(new BrightnessContrastExecutor());
            RegisterImageExecutor(new GammaCorrectionExecutor());
            RegisterImageExecutor(new NormalizeExecutor());
            RegisterImageExecutor(new LutExecutor());
            RegisterImageExecutor(new MixChannelsExecutor());
            RegisterImageExecutor(new TransposeExecutor());
            RegisterImageExecutor(new InvertExecutor());
            RegisterImageExecutor(new ResizeExecutor());
            RegisterImageExecutor(new CropExecutor());
            RegisterImageExecutor(new FlipExecutor());
            RegisterImageExecutor(new RotateExecutor());
            RegisterImageExecutor(new TranslateExecutor());
            RegisterImageExecutor(new AddBorderExecutor());
            RegisterImageExecutor(new MedianBlurExecutor());
            RegisterImageExecutor(new GaussianBlurExecutor());
            RegisterImageExecutor(new BilateralFilterExecutor());
            RegisterImageExecutor(new SobelExecutor());
            RegisterImageExecutor(new ScharrExecutor());
            RegisterImageExecutor(new LaplacianExecutor());
            RegisterImageExecutor(new PyrDownExecutor());
            RegisterImageExecutor(new PyrUpExecutor());
            RegisterImageExecutor(new PyrMeanShiftFilteringExecutor());
            RegisterImageExecutor(new CopyMakeBorderExecutor());
            RegisterImageExecutor(new ImageSaveExecutor());
            RegisterImageExecutor(new GetRectSubPixExecutor());
            RegisterImageExecutor(new Filter2DExecutor());
            RegisterImageExecutor(new SepFilter2DExecutor());
            RegisterImageExecutor(new FastNlMeansDenoisingExecutor());
            RegisterImageExecutor(new FastNlMeansDenoisingColoredExecutor());
            RegisterImageExecutor(new MagnitudeExecutor());
            RegisterImageExecutor(new PhaseExecutor());
            RegisterImageExecutor(new CompareScalarExecutor());
        }

        /// <summary>
        /// Fills pipelineExecutors. A type here shadows the same type in the other three maps,
        /// because ExecuteBlock checks this map first.
        /// </summary>
        private void RegisterPipelineExecutors()
        {
            RegisterPipelineExecutor(new ImageSourceExecutor());
            RegisterPipelineExecutor(new SecondImageSourceExecutor());
            RegisterPipelineExecutor(new AbsDiffExecutor());
            RegisterPipelineExecutor(new BitwiseAndExecutor());
            RegisterPipelineExecutor(new BitwiseOrExecutor());
            RegisterPipelineExecutor(new BitwiseXorExecutor());
            RegisterPipelineExecutor(new AddWeightedExecutor());
            RegisterPipelineExecutor(new AddExecutor());
            RegisterPipelineExecutor(new SubtractExecutor());
            RegisterPipelineExecutor(new MultiplyExecutor());
            RegisterPipelineExecutor(new DivideExecutor());

            RegisterPipelineExecutor(new FindContoursExecutor());
            RegisterPipelineExecutor(new ContourFilterExecutor());
            RegisterPipelineExecutor(new ApproxPolyDPExecutor());
            RegisterPipelineExecutor(new ContourAreaExecutor());
            RegisterPipelineExecutor(new ArcLengthExecutor());
            RegisterPipelineExecutor(new BoundingRectExecutor());
            RegisterPipelineExecutor(new MinAreaRectExecutor());
            RegisterPipelineExecutor(new DrawContoursExecutor());
            RegisterPipelineExecutor(new MinEnclosingCircleExecutor());
            RegisterPipelineExecutor(new ConvexHullExecutor());
            RegisterPipelineExecutor(new FitEllipseExecutor());
            RegisterPipelineExecutor(new FindTransformECCExecutor());
            RegisterPipelineExecutor(new AlignImageExecutor());
        }
        private void RegisterTwoOutputExecutors()
        {
            RegisterTwoOutputExecutor(new ChannelSelectorExecutor());
        }

        /// <summary>
        /// Fills channelCollectionExecutors, the last map ExecuteBlock consults.
        /// </summary>
        private void RegisterChannelCollectionExecutors()
        {
            RegisterChannelCollectionExecutor(new SplitChannelsExecutor());
            RegisterChannelCollectionExecutor(new MergeChannelsExecutor());
            RegisterChannelCollectionExecutor(new SwapChannelsExecutor());
        }

        private void RegisterChannelCollectionExecutor(
            IChannelCollectionBlockExecutor executor)
        {
            if (executor is null)
            {
                throw new ArgumentNullException(nameof(executor));
            }

            if (string.IsNullOrWhiteSpace(executor.BlockType))
            {
                throw new ArgumentException(
                    "Исполнитель не указал тип блока.",
                    nameof(executor));
            }

            if (!channelCollectionExecutors.TryAdd(executor.BlockType, executor))
            {
                throw new InvalidOperationException(
                    "Исполнитель блока «" + executor.BlockType
                    + "» уже зарегистрирован.");
            }
        }


        private void RegisterImageExecutor(IImageBlockExecutor executor)
        {
            if (executor is null)
                throw new ArgumentNullException(nameof(executor));

            if (string.IsNullOrWhiteSpace(executor.BlockType))
                throw new ArgumentException("Исполнитель не указал тип блока.", nameof(executor));

            if (!imageExecutors.TryAdd(executor.BlockType, executor))
                throw new InvalidOperationException("Исполнитель блока «" + executor.BlockType + "» уже зарегистрирован.");
        }

        private void RegisterPipelineExecutor(IPipelineBlockExecutor executor)
        {
            if (executor is null)
                throw new ArgumentNullException(nameof(executor));

            if (string.IsNullOrWhiteSpace(executor.BlockType))
                throw new ArgumentException("Исполнитель не указал тип блока.", nameof(executor));

            if (!pipelineExecutors.TryAdd(executor.BlockType, executor))
                throw new InvalidOperationException("Исполнитель блока «" + executor.BlockType + "» уже зарегистрирован.");
        }

        /// <summary>
        /// Each run works on a fresh context owned by this method.
        /// </summary>
        private PipelineExecutionResult ExecuteInternal(Guid? stopAfterBlockId)
        {
            ValidateProject();

            Guid? lastExecutedBlockId = null;

            string lastExecutedBlockName = "Pipeline не выполнялся";

            // OrderBy is a stable sort, so blocks with equal Order keep their list order.
            // CurrentProject is known to be non-null here because ValidateProject has run.
            List<ProjectBlock> orderedBlocks =
            [
                .. projectManager.CurrentProject!.Blocks.OrderBy(block => block.Order)
            ];

            // The using disposes the context when the method ends, on success or failure,
            // releasing the second image, the channels and the transform matrix. The main image
            // escapes only because DetachImage clears the context's reference first.
            using var context = new PipelineContext();


            foreach (var block in orderedBlocks)
            {
                // Disabled blocks are skipped before the stop check, so a stop id that points at a
                // disabled block never matches. For example, with blocks at Order 1, 2 and 3,
                // block 2 disabled and chosen as the stop, blocks 1 and 3 both run.
                if (!block.IsEnabled)
                    continue;

                ExecuteBlock(
                    context,
                    block);

                // Recorded only after ExecuteBlock returns, so a block that throws never becomes
                // the last executed one. Its exception leaves the method, and the context is
                // disposed.
                lastExecutedBlockId = block.Id;
                lastExecutedBlockName = block.Name;

                if (stopAfterBlockId.HasValue && block.Id == stopAfterBlockId.Value)
                {
                    break;
                }
            }

            // Checked once after the loop, not after each block, so the run fails here if no block
            // ever set a main image.
            if (!context.HasImage)
            {
                throw new InvalidOperationException(
                    "Pipeline не создал основное изображение.\n\n" +
                    "Проверьте наличие и настройки блока «Исходное изображение».");
            }

            // From here this method owns the Mat, not the context.
            Mat detachedImage = context.DetachImage();

            try
            {
                // The analysis objects are passed by reference. The context's Dispose only clears
                // its own properties for them, so they remain usable in the result.
                // TransformMatrix is not passed on, and its Matrix is disposed along with the
                // context.
                return new PipelineExecutionResult(
                    image: detachedImage,
                    lastExecutedBlockId,
                    lastExecutedBlockName,
                    context.Contours,
                    context.ContourAreas,
                    context.ArcLengths,
                    context.BoundingRects,
                    context.MinAreaRects,
                    context.FitEllipses,
                    context.ResultText);
            }
            catch
            {
                // If the result cannot be built, the image has no other owner, so it is released
                // here before the exception is rethrown.
                detachedImage.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Lookup order is pipeline, then image, then two-output, then channel-collection; the
        /// first map that holds the block type decides which executor runs.
        /// </summary>
        private void ExecuteBlock(
            PipelineContext context,
            ProjectBlock block)
        {
            if (context is null)
                throw new ArgumentNullException(nameof(context));

            if (block is null)
                throw new ArgumentNullException(nameof(block));

            if (string.IsNullOrWhiteSpace(block.BlockType))
                throw new InvalidOperationException(
                    "У блока «" + block.Name + "» не указан программный тип.");

            if (pipelineExecutors.TryGetValue(
                block.BlockType,
                out IPipelineBlockExecutor? pipelineExecutor))
            {
                // What the executor puts into the context is not checked here beyond the rules in
                // ValidatePipelineBlockResult.
                pipelineExecutor.Execute(
                context,
                block,
                projectManager);

                // Runs after each context-level executor, but it has rules only for the
                // ImageSource, SecondImageSource and ChannelSelector types.
                ValidatePipelineBlockResult(
                    context,
                    block);

                return;
            }

            if (imageExecutors.TryGetValue(
                block.BlockType,
                out IImageBlockExecutor? imageExecutor))
            {
                ExecuteImageBlock(
                    context,
                    block,
                    imageExecutor);

                return;
            }

            if (twoOutputExecutors.TryGetValue(
                    block.BlockType,
                    out ITwoOutputPipelineBlockExecutor? twoOutputExecutor))
            {
                twoOutputExecutor.Execute(
                    context,
                    block,
                    projectManager);

                ValidatePipelineBlockResult(
                    context,
                    block);

                return;
            }

            if (channelCollectionExecutors.TryGetValue(
                    block.BlockType,
                    out IChannelCollectionBlockExecutor?
                        channelCollectionExecutor))
            {
                channelCollectionExecutor.Execute(
                    context,
                    block,
                    projectManager);

                ValidatePipelineBlockResult(
                    context,
                    block);
            }

        }

        /// <summary>
        /// Gives the executor the current main image and swaps in the Mat it returns.
        /// </summary>
        private void ExecuteImageBlock(
            PipelineContext context,
            ProjectBlock block,
            IImageBlockExecutor executor)
        {
            Mat? outputImage = null;

            try
            {
                // context.Image throws InvalidOperationException while no main image has been set,
                // so an image block placed before any block that sets one fails here.
                outputImage = executor.Execute(
                    context.Image,
                    block,
                    projectManager);

                if (outputImage is null)
                    throw new InvalidOperationException(
                        "Блок «" + block.Name + "» вернул null.");

                if (outputImage.Empty())
                    throw new InvalidOperationException(
                        "Блок «" + block.Name + "» вернул пустое изображение.");

                // ReplaceImage disposes the previous main image, which is the Mat just passed to
                // the executor. Returning that same Mat is allowed, because ReplaceImage ignores
                // it by reference.
                context.ReplaceImage(outputImage);

                // Clearing the local hands ownership to the context, so the finally block does not
                // dispose an image the context now holds. On the null or empty paths the returned
                // Mat is still in the local and is disposed there.
                outputImage = null;
            }
            finally
            {
                outputImage?.Dispose();
            }
        }

        /// <summary>
        /// Both conditions are checked, so the later CurrentProject! access cannot be null.
        /// </summary>
        private void ValidateProject()
        {
            if (!projectManager.HasProject || projectManager.CurrentProject == null)
                throw new InvalidOperationException("Проект не открыт.");
        }

        /// <summary>
        /// Проверяет, что системный блок действительно создал изображение.
        /// </summary>
        private static void ValidatePipelineBlockResult(
            PipelineContext context,
            ProjectBlock block)
        {
            if (context is null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (block is null)
            {
                throw new ArgumentNullException(nameof(block));
            }

            // Comparisons ignore case to match the comparer of the executor maps. Any other block
            // type passes without a check.
            if (string.Equals(
                    block.BlockType,
                    "ImageSource",
                    StringComparison.OrdinalIgnoreCase))
            {
                if (!context.HasImage)
                {
                    throw new InvalidOperationException(
                        "Блок «" + block.Name +
                        "» не загрузил основное изображение.");
                }

                return;
            }

            if (string.Equals(
                    block.BlockType,
                    "SecondImageSource",
                    StringComparison.OrdinalIgnoreCase))
            {
                if (!context.HasSecondImage)
                {
                    throw new InvalidOperationException(
                        "Блок «" + block.Name +
                        "» не загрузил второе изображение.");
                }

                return;
            }

            if (string.Equals(
                    block.BlockType,
                    "ChannelSelector",
                    StringComparison.OrdinalIgnoreCase))
            {
                // ChannelSelector must leave both images non-empty; if either is missing, the
                // block fails.
                if (!context.HasImage || !context.HasSecondImage)
                {
                    throw new InvalidOperationException(
                        "Блок «" + block.Name +
                        "» не создал два выходных изображения.");
                }
            }
        }
    }
}
