/*
 * Subtracts the pipeline's primary image from a second input image and makes the difference the
 * new primary image. Execute loads and pairs the second image, then checks both inputs against
 * arithmetic specifications derived from the current format. It runs Cv2.Subtract on the verified
 * images, checks and finalizes the result, and swaps it in while the previous primary image is
 * disposed. Failures inside the try are rewrapped with a subtraction message.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    internal sealed class SubtractExecutor
        : TwoImagePipelineBlockExecutorBase
    {
        public override string BlockType =>
            OpenCvBlockCatalog.Subtract.Type;

        public override void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            // Called before the pair check and before any access to SecondImage, which the code
            // below dereferences with the null-forgiving operator.
            context.ForceSecondImageLoad();

            ValidatePipelineSecondImagePair(context);

            // All three specifications are derived from the pipeline's current format.
            var inputSpecification =
                ImageFormatSpecification.ForArithmeticInput(
                    context.CurrentFormat);

            var secondSpecification =
                ImageFormatSpecification
                    .ForArithmeticSecondInput(
                        context.CurrentFormat);

            var resultSpecification =
                ImageFormatSpecification.ForArithmeticResult(
                    context.CurrentFormat);

            var actualInputFormat =
                ImageValueFormat.FromMat(context.FirstImage);

            var actualInputSpecification =
                ImageSpecification.Create(
                    context.FirstImage.Size(),
                    actualInputFormat);

            // These checks sit outside the try, so an exception from them is not rewrapped with
            // the subtraction message.
            inputSpecification.ValidateMatchingFormat(
                actualInputSpecification,
                "Первое входное изображение");

            var actualSecondFormat =
                ImageValueFormat.FromMat(
                    context.SecondImage!);

            var actualSecondSpecification =
                ImageSpecification.Create(
                    context.SecondImage!.Size(),
                    actualSecondFormat);

            secondSpecification.ValidateMatchingFormat(
                actualSecondSpecification,
                "Второе входное изображение");

            try
            {
                using var verifiedFirstImage =
                    ImageFormatSpecification.VerifyMatConformance(
                        context.FirstImage,
                        ImageRole.ArithmeticInput);

                using var verifiedSecondImage =
                    ImageFormatSpecification.VerifyMatConformance(
                        context.SecondImage!,
                        ImageRole.ArithmeticSecondInput);

                using var result = new Mat();

                // Operand order is second minus first: for 8-bit data, a second pixel of 50 and a
                // first of 80 saturates to 0, not -30.
                Cv2.Subtract(
                    verifiedSecondImage,
                    verifiedFirstImage,
                    result);

                var actualResultFormat =
                    ImageValueFormat.FromMat(result);

                var actualResultSpecification =
                    ImageSpecification.Create(
                        result.Size(),
                        actualResultFormat);

                resultSpecification.ValidateMatchingFormat(
                    actualResultSpecification,
                    "Результат вычитания");

                using var normalizedResult =
                    ImageFormatSpecification.FinalizeImageMat(
                        result,
                        resultSpecification);

                // disposePrevious: true tells the context to release the image being replaced.
                context.ReplacePrimaryImage(
                    normalizedResult,
                    disposePrevious: true);
            }
            catch (Exception exception)
            {
                // Any failure inside the try, including one from OpenCV, is wrapped with a
                // subtraction message and kept as the inner exception.
                throw new InvalidOperationException(
                    "Не удалось выполнить вычитание изображений.",
                    exception);
            }
        }
    }
}
