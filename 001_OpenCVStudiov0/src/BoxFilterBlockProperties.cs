using System;
using System.ComponentModel;
using System.Drawing.Design;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class BoxFilterBlockProperties
{
}
