using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

public sealed partial class AdaptiveThresholdBlockProperties
{
}
