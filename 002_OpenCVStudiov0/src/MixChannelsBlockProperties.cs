/*
 * Lets the user edit the three channel mappings of one MixChannels block, with its name shown
 * read-only. The constructor reads each mapping once, with defaults 2, 1 and 0, the same defaults
 * MixChannelsExecutor uses, and does not range-check them. Each setter clamps the new value to 0–2
 * and then always writes it back, even when it equals the current value. Because of the clamp, an
 * edited value is always one the executor accepts; a stored out-of-range value is corrected only
 * when it is edited.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Grid view of the three MixChannels mappings. Each output channel N copies the input channel
/// stored in ChannelN.
/// Each value gives the input channel index to copy into output channel 0, 1 or 2.
/// </summary>
public sealed partial class MixChannelsBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private int channel0;
    private int channel1;
    private int channel2;

    public MixChannelsBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.block =
            block ?? throw new ArgumentNullException(
                nameof(block));

        // The defaults 2, 1, 0 reverse the channel order of the input.
        channel0 =
            projectManager.GetBlockParameter(
                block.Id,
                "Channel0",
                2);

        channel1 =
            projectManager.GetBlockParameter(
                block.Id,
                "Channel1",
                1);

        channel2 =
            projectManager.GetBlockParameter(
                block.Id,
                "Channel2",
                0);
    }

    [Category("Каналы")]
    [DisplayName("Выходной канал 0")]
    [Description("Какой входной канал копировать первым.")]
    public int Channel0
    {
        get => channel0;
        set
        {
            // Out-of-range input is clamped rather than rejected: 5 becomes 2 and -1 becomes 0.
            channel0 =
                Math.Clamp(
                    value,
                    0,
                    2);

            // The clamped value is stored, not the raw input, and there is no equality check, so
            // every assignment writes.
            projectManager.SetBlockParameter(
                block.Id,
                "Channel0",
                channel0);
        }
    }

    [Category("Каналы")]
    [DisplayName("Выходной канал 1")]
    public int Channel1
    {
        get => channel1;
        set
        {
            channel1 =
                Math.Clamp(
                    value,
                    0,
                    2);

            projectManager.SetBlockParameter(
                block.Id,
                "Channel1",
                channel1);
        }
    }

    [Category("Каналы")]
    [DisplayName("Выходной канал 2")]
    public int Channel2
    {
        get => channel2;
        set
        {
            channel2 =
                Math.Clamp(
                    value,
                    0,
                    2);

            projectManager.SetBlockParameter(
                block.Id,
                "Channel2",
                channel2);
        }
    }

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
