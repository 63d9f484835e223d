/*
 * A WinForms card that shows one ProjectBlock as its order number, name and type, with a row of
 * command buttons, and turns user clicks into events for a host to handle. The host keeps the
 * state: after changing the block it calls UpdateView, and it calls SetSelected,
 * SetMoveButtonsEnabled and SetFileSelectionVisible to match the card to the pipeline. Clicking
 * the card or a label raises BlockSelected. The preview, move and delete buttons raise
 * BlockSelected before their own event. The file button raises only FileSelectionRequested.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace OpenCVStudio_v0
{
    public sealed partial class PipelineBlockControl : UserControl
    {
        private readonly Label labelOrder;
        private readonly Label labelName;
        private readonly Label labelType;
        private readonly FlowLayoutPanel panelButtons;
        private readonly Button buttonSelectFile;
        private readonly Button buttonPreview;
        private readonly Button buttonMoveUp;
        private readonly Button buttonMoveDown;
        private readonly Button buttonDelete;

        /// <summary>
        /// Whether the host has marked this card as selected. UpdateBackgroundColor reads it, and
        /// only SetSelected changes it.
        /// </summary>
        private bool isSelected;

        public ProjectBlock ProjectBlock { get; }

        public event EventHandler? BlockSelected;
        public event EventHandler? FileSelectionRequested;
        public event EventHandler? PreviewRequested;
        public event EventHandler? MoveUpRequested;
        public event EventHandler? MoveDownRequested;
        public event EventHandler? DeleteRequested;

        public PipelineBlockControl(ProjectBlock projectBlock)
        {
            // A null block throws here, so every later member can read ProjectBlock without a null
            // check.
            ProjectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

            Height = 72;
            Width = 360;
            Margin = new Padding(8);
            Padding = new Padding(6);
            BackColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            Cursor = Cursors.Hand;

            labelOrder = new Label
            {
                AutoSize = false,
                Width = 42,
                Dock = DockStyle.Left,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Font, FontStyle.Bold)
            };

            // The width of 180 fits all five buttons exactly: each is 32 wide plus 2 + 2 of side
            // margin, so 5 × 36 = 180. With the file button hidden, the other four take 144.
            panelButtons = new FlowLayoutPanel
            {
                AutoSize = false,
                Width = 180,
                Dock = DockStyle.Right,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                Padding = new Padding(0),
                Margin = new Padding(0)
            };

            buttonSelectFile = CreateCommandButton("📁", "Выбрать файл изображения");
            buttonPreview = CreateCommandButton("👁", "Показать предпросмотр через Cv2.ImShow");
            buttonMoveUp = CreateCommandButton("▲", "Переместить блок вверх");
            buttonMoveDown = CreateCommandButton("▼", "Переместить блок вниз");
            buttonDelete = CreateCommandButton("✕", "Удалить блок");

            // Кнопка выбора файла остаётся скрытой, пока её отображение
            // не включено через SetFileSelectionVisible().
            buttonSelectFile.Visible = false;

            panelButtons.Controls.Add(buttonSelectFile);
            panelButtons.Controls.Add(buttonPreview);
            panelButtons.Controls.Add(buttonMoveUp);
            panelButtons.Controls.Add(buttonMoveDown);
            panelButtons.Controls.Add(buttonDelete);

            labelType = new Label
            {
                AutoSize = false,
                Dock = DockStyle.Bottom,
                Height = 22,
                TextAlign = ContentAlignment.BottomLeft,
                ForeColor = Color.DimGray,
                Padding = new Padding(4, 0, 0, 0)
            };

            labelName = new Label
            {
                AutoSize = false,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.BottomLeft,
                Font = new Font(Font.FontFamily, 10, FontStyle.Bold),
                Padding = new Padding(4, 0, 0, 0)
            };

            // labelName (Fill) is added first and labelOrder (Left) last. WinForms lays out docked
            // controls from the end of the collection, so the left, right and bottom controls
            // claim their edges before the name label fills what is left.
            Controls.Add(labelName);
            Controls.Add(labelType);
            Controls.Add(panelButtons);
            Controls.Add(labelOrder);

            // Labels take their own clicks and do not pass them to the parent, so each label is
            // wired to the same handler. That way a click anywhere outside the buttons selects the
            // block.
            Click += Control_Click;
            labelOrder.Click += Control_Click;
            labelName.Click += Control_Click;
            labelType.Click += Control_Click;

            buttonSelectFile.Click += ButtonSelectFile_Click;
            buttonPreview.Click += ButtonPreview_Click;
            buttonMoveUp.Click += ButtonMoveUp_Click;
            buttonMoveDown.Click += ButtonMoveDown_Click;
            buttonDelete.Click += ButtonDelete_Click;

            UpdateView();
        }

        public void UpdateView()
        {
            // Order is shown one-based: a block with Order 0 displays "1".
            labelOrder.Text = (ProjectBlock.Order + 1).ToString();
            labelName.Text = ProjectBlock.Name;
            labelType.Text = ProjectBlock.BlockType;

            // The background is refreshed here as well because IsEnabled may have changed along
            // with the other block data.
            UpdateBackgroundColor();
        }

        public void SetSelected(bool selected)
        {
            isSelected = selected;
            UpdateBackgroundColor();
        }

        public void SetMoveButtonsEnabled(bool canMoveUp, bool canMoveDown)
        {
            buttonMoveUp.Enabled = canMoveUp;
            buttonMoveDown.Enabled = canMoveDown;
        }

        public void SetFileSelectionVisible(bool visible)
        {
            // Hiding the button leaves the layout to the FlowLayoutPanel, which shifts the
            // remaining buttons left.
            buttonSelectFile.Visible = visible;
        }

        private Button CreateCommandButton(string text, string toolTipText)
        {
            Button button = new Button
            {
                Width = 32,
                Height = 32,
                Text = text,
                Margin = new Padding(2, 12, 2, 0),
                Padding = new Padding(0),
                FlatStyle = FlatStyle.Flat,
                TabStop = false,
                Cursor = Cursors.Hand
            };

            button.FlatAppearance.BorderSize = 1;

            // Each button gets its own ToolTip component holding its hint text.
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(button, toolTipText);

            return button;
        }

        private void UpdateBackgroundColor()
        {
            // Selection takes priority, so a selected block looks the same whether or not it is
            // enabled. Otherwise a disabled block is shown greyed out.
            if (isSelected)
            {
                BackColor = Color.LightSteelBlue;
            }
            else
            {
                BackColor = ProjectBlock.IsEnabled ? Color.White : Color.Gainsboro;
            }
        }

        private void SelectThisBlock()
        {
            BlockSelected?.Invoke(this, EventArgs.Empty);
        }

        private void Control_Click(object? sender, EventArgs e)
        {
            SelectThisBlock();
        }

        private void ButtonSelectFile_Click(object? sender, EventArgs e)
        {
            // Unlike the other command buttons, this one does not select the block first.
            FileSelectionRequested?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonPreview_Click(object? sender, EventArgs e)
        {
            // Selection is raised before the command so the host's current selection already
            // points to this block when it handles the request. The same order is used by the move
            // and delete handlers below.
            SelectThisBlock();
            PreviewRequested?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonMoveUp_Click(object? sender, EventArgs e)
        {
            SelectThisBlock();
            MoveUpRequested?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonMoveDown_Click(object? sender, EventArgs e)
        {
            SelectThisBlock();
            MoveDownRequested?.Invoke(this, EventArgs.Empty);
        }

        private void ButtonDelete_Click(object? sender, EventArgs e)
        {
            SelectThisBlock();
            DeleteRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
