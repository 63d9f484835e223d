using System;
using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AddBorderBlockProperties
{
}
