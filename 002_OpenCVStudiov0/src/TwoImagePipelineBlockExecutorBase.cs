/*
 * Shared checks for pipeline blocks that combine two images. Derived classes supply the type
 * string and Execute, and use these helpers to require a main image and to pick the second
 * operand. They also reject pairs whose size or element type differ. Without a second image, the
 * main image serves as both operands.
 */
using OpenCvSharp;
using System;
namespace OpenCVStudio_v0
{
    internal abstract class TwoImagePipelineBlockExecutorBase : IPipelineBlockExecutor
    {
        public abstract string BlockType { get; }
        public abstract void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager);
        protected static void ValidateFirstImage(PipelineContext context, ProjectBlock block)
        {
            if (context == null) throw new ArgumentNullException("context");
            if (block == null) throw new ArgumentNullException("block");
            if (!context.HasImage) throw new InvalidOperationException("Блок «" + block.Name + "» не получил основное изображение.");
        }
        /// <summary>
        /// Falls back to the main image, so a block with one input combines the image with itself,
        /// for example subtracting it from itself.
        /// </summary>
        protected static Mat GetSecondImage(PipelineContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            return context.HasSecondImage ? context.SecondImage : context.Image;
        }
        /// <summary>
        /// Only the block's name is read, and only when building an error message.
        /// </summary>
        protected static void ValidateSameFormat(Mat firstImage, Mat secondImage, ProjectBlock block)
        {
            if (firstImage == null) throw new ArgumentNullException("firstImage");
            if (secondImage == null) throw new ArgumentNullException("secondImage");
            // Size compares width and height together. A 640×480 image against a 480×640 image
            // fails here, even though both hold the same number of pixels.
            if (firstImage.Size() != secondImage.Size())
                throw new InvalidOperationException("Блок «" + block.Name + "»: размеры изображений не совпадают.\n\nПервое: " + firstImage.Width + " × " + firstImage.Height + "\nВторое: " + secondImage.Width + " × " + secondImage.Height);
            // This runs after the size check. Two 640×480 images still fail if one is
            // single-channel 8-bit and the other has three channels.
            if (firstImage.Type() != secondImage.Type())
                throw new InvalidOperationException("Блок «" + block.Name + "»: типы изображений не совпадают.\n\nПервое: " + firstImage.Type() + "\nВторое: " + secondImage.Type());
        }
    }
}
