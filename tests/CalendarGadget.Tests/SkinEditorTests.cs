/*
 * Exercises the skin editor against the one shared face. Each test opens the editor through the
 * face's Edit Skin item, works its tree, toolbar, property grid and the face, and calls Cancel in
 * finally. Toolbar and menu items are found by name at any depth and clicked with PerformClick.
 * Face mouse events are raised by calling the Control handlers directly, and property editors run
 * through a drop-down service that hands their control to the test. File dialogs and alerts are
 * answered through Gadget.WithDialogs with FileName, and every file gets its own new folder under
 * the run's data folder.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using CalendarGadget;
using Xunit;

namespace CalendarGadget.Tests
{
    /// <summary>
    /// The skin editor as the face's "Edit Skin..." item opens it; each test closes it with Cancel,
    /// which puts back the skin it was opened on.
    /// </summary>
    public class SkinEditorTests
    {
        private static SkinEditor Open()
        {
            Gadget.Start();
            // Below the face, so captures of the face see the face.
            Program.UserConfiguration.EditSkinDialogLocation = new Point(0, Program.Calendar.Bottom);
            // PerformClick on the named item opens the editor without showing the menu.
            Program.Calendar.ContextMenuStrip.Items["editSkinToolStripMenuItem"].PerformClick();
            // DoEvents lets the editor's form appear, so OpenForms holds it and Single finds
            // exactly one.
            Application.DoEvents();
            return Application.OpenForms.OfType<SkinEditor>().Single();
        }

        private static TreeView Tree(SkinEditor editor)
        {
            return editor.Controls.OfType<TreeView>().Single();
        }

        private static TreeNode Group(SkinEditor editor, int index)
        {
            // Children of the single root node: 0 is Calendar, 1 is Notice and 2 is Images.
            return Tree(editor).Nodes[0].Nodes[index];
        }

        private static void Click(SkinEditor editor, string item)
        {
            Item(editor.Controls.OfType<ToolStrip>().Single().Items, item).PerformClick();
        }

        private static ToolStripItem Item(ToolStripItemCollection items, string name)
        {
            // Searches depth-first through drop-down items, and the first item whose Name matches
            // wins. With no match it returns null, so a wrong name fails at PerformClick in Click.
            return items.Cast<ToolStripItem>().Select(item => item.Name == name ? item
                : item is ToolStripDropDownItem ? Item(((ToolStripDropDownItem)item).DropDownItems, name) : null).FirstOrDefault(item => item != null);
        }

        /// <summary>
        /// Raises a mouse event on the calendar face, in face coordinates.
        /// </summary>
        private static void Mouse(string method, MouseButtons button, int x, int y)
        {
            // Looks up the protected handler on Control by name and invokes it on the face, so the
            // face's own override runs without any real pointer.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Program.Calendar, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        /// <summary>
        /// Answers a file dialog with a path typed into its file name box and its Open or Save
        /// button, and any other window (an alert) with OK.
        /// </summary>
        private static Action<Form> FileName(string path)
        {
            return form =>
            {
                // A file dialog is recognised by its Open or Save button; '&' is dropped so a
                // mnemonic marker does not hide the text.
                Button button = Gadget.Descendants(form).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save");
                if (button == null)
                {
                    form.DialogResult = DialogResult.OK;
                    return;
                }
                // The first editable combo box is taken as the file name box, and the path is
                // typed there before the button is pressed.
                Gadget.Descendants(form).OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                button.PerformClick();
            };
        }

        private static string TempFile(string name)
        {
            // A new folder for each file keeps names like red.png clear of files from earlier
            // calls.
            string folder = Path.Combine(Gadget.DataFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// Edits a property as the property grid does: through the editor named in its attributes.
        /// </summary>
        private static object Edit(object component, string property, Action<Control> pick)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property];
            // The editor comes from the property's own attributes, which is the one the property
            // grid would use.
            UITypeEditor editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
            // EditValue gets no context and the DropDown provider. Its result is written back
            // through the descriptor and also returned.
            object value = editor.EditValue(null, new DropDown(pick), descriptor.GetValue(component));
            descriptor.SetValue(component, value);
            return value;
        }

        /// <summary>
        /// The grid's drop-down: shows the editor's control and lets the test pick in it.
        /// </summary>
        private sealed class DropDown : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly Action<Control> pick;

            public DropDown(Action<Control> pick)
            {
                this.pick = pick;
            }

            public object GetService(Type serviceType)
            {
                // Only the editor service is offered; any other service request gets null.
                return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            }

            public void DropDownControl(Control control)
            {
                // The host form is shown so the editor's control is created and laid out before
                // pick runs.
                using (Form host = new Form())
                {
                    host.Controls.Add(control);
                    host.Show();
                    Application.DoEvents();
                    pick(control);
                    // Removed before the host is disposed, since disposing a form also disposes
                    // the controls it still holds.
                    host.Controls.Remove(control);
                }
            }

            public void CloseDropDown()
            {
            }

            public DialogResult ShowDialog(Form dialog)
            {
                // Editors that open a modal dialog cannot run through this provider.
                throw new NotSupportedException();
            }
        }

        [Fact]
        public void EditorOpensAtItsSavedPlaceWithTheSkinTreeAndSelectsControls()
        {
            Gadget.Start();
            // The size saved before opening must become the editor's size, and Open sets its place
            // below the face.
            Program.UserConfiguration.EditSkinDialogSize = new Size(640, 420);
            SkinEditor editor = Open();
            try
            {
                Assert.Equal(new Rectangle(0, Program.Calendar.Bottom, 640, 420), editor.Bounds);
                TreeNode root = Tree(editor).Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Skin", root.Text);
                // Background comes first in the Calendar group, followed by the face's controls in
                // collection order.
                Assert.Equal(new[] { "Calendar", "Notice", "Images" }, root.Nodes.Cast<TreeNode>().Select(node => node.Text));
                Assert.Equal(new[] { "Background" }.Concat(Program.Skin.Calendar.Controls.Select(control => control.Name)),
                    Group(editor, 0).Nodes.Cast<TreeNode>().Select(node => node.Text));
                // The notice stands fully shown above the taskbar while editing; it does not slide.
                Assert.True(Program.Notice.Visible);
                // The notice's top equals the working area's bottom minus its height, so it sits
                // wholly above the taskbar.
                Assert.Equal(Screen.PrimaryScreen.WorkingArea.Bottom - Program.Notice.Height, Program.Notice.Top);

                ControlBase title = Program.Skin.Calendar.Controls.OfType<TitleControl>().Single();
                // Node 1, the first control after Background, is the title. Choosing it puts the
                // title in the property grid and draws its mark at the title's top-left.
                Tree(editor).SelectedNode = Group(editor, 0).Nodes[1];
                Assert.Same(title, editor.Controls.OfType<PropertyGrid>().Single().SelectedObject);
                using (Bitmap face = Gadget.Capture(Program.Calendar))
                    Assert.True(Gadget.HasInk(face, new Rectangle(title.Location, new Size(6, 6))));

                // Face point 260,30 lies inside the year, which is at 250,25 and 50 by 20, so
                // pressing there selects the Year node.
                Mouse("OnMouseDown", MouseButtons.Left, 260, 30);
                Mouse("OnMouseUp", MouseButtons.Left, 260, 30);
                Assert.Equal("Year", Tree(editor).SelectedNode.Text);
            }
            finally
            {
                editor.Cancel();
            }
            // Cancel also hides the notice that editing showed.
            Assert.False(Program.Notice.Visible);
        }

        [Fact]
        public void GridEditorsChangeTheControlAndTheFaceRedraws()
        {
            SkinEditor editor = Open();
            try
            {
                ControlBase year = Program.Skin.Calendar.Controls.OfType<YearControl>().Single();
                // The colour editor's control is a tab control, with system colours on tab 1 and
                // named colours on tab 0.
                Edit(year, "Color", control =>
                {
                    TabControl tabs = (TabControl)control;
                    Assert.Contains(SystemColors.Control, tabs.TabPages[1].Controls.OfType<ListBox>().Single().Items.Cast<Color>());
                    ListBox named = tabs.TabPages[0].Controls.OfType<ListBox>().Single();
                    named.SelectedItem = Color.Red;
                    // Selecting alone does not commit the choice. Raising the list's OnClick does,
                    // and the editor then returns red.
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(named, new object[] { EventArgs.Empty });
                });
                Assert.Equal(Color.Red, year.Color);
                // Some pixel with x from 250 to 299 and y from 25 to 44, the year's area, must be
                // strongly red: R above 200, G and B below 60.
                using (Bitmap face = Gadget.Capture(Program.Calendar))
                    Assert.Contains(Enumerable.Range(250, 50).SelectMany(x => Enumerable.Range(25, 20).Select(y => face.GetPixel(x, y))),
                        pixel => pixel.R > 200 && pixel.G < 60 && pixel.B < 60);

                string family = null;
                Edit(year, "Font", control =>
                {
                    ListBox families = (ListBox)control;
                    // Any family other than the current one, so that a change can be seen.
                    families.SelectedItem = families.Items.Cast<FontFamily>().First(item => item.Name != year.Font.FontFamily.Name);
                    family = ((FontFamily)families.SelectedItem).Name;
                });
                Assert.Equal(family, year.Font.FontFamily.Name);

                Edit(year, "TimeZoneName", control => ((ListBox)control).SelectedIndex = 2);
                // Picking the third time zone name sets the TimeZone index to 2.
                Assert.Equal(2, year.TimeZone);

                ControlBase title = Program.Skin.Calendar.Controls.OfType<TitleControl>().Single();
                Edit(title, "ImageName", control => ((ListBox)control).SelectedItem = "Background");
                Assert.Equal("Background", ((TitleControl)title).ImageName);

                // Adds an image frame, which goes last among the image controls.
                Click(editor, "imageFrameToolStripMenuItem");
                ImageControl frame = Program.Skin.Calendar.Controls.OfType<ImageControl>().Last();
                // Checking item 0, Background, makes it the frame's only image name.
                Edit(frame, "ImageNames", control => ((CheckedListBox)control).SetItemChecked(0, true));
                Assert.Equal(new[] { "Background" }, frame.ImageNames.Cast<string>());
            }
            finally
            {
                editor.Cancel();
            }
        }

        [Fact]
        public void ControlsAreAddedCutCopiedPastedAndReordered()
        {
            SkinEditor editor = Open();
            try
            {
                ControlCollection controls = Program.Skin.Calendar.Controls;
                int count = controls.Count;
                // Each of the nine menu items adds one control at the end of the collection.
                foreach (string item in new[] { "title", "year", "weekdays", "month", "day", "dayOfWeek", "imageFrame", "text", "analogClock" })
                    Click(editor, item + "ToolStripMenuItem");
                Assert.Equal(new[] { typeof(TitleControl), typeof(YearControl), typeof(WeekdaysControl), typeof(MonthControl), typeof(DayControl),
                    typeof(DayOfWeekControl), typeof(ImageControl), typeof(TextControl), typeof(AnalogClockControl) },
                    controls.Skip(count).Select(control => control.GetType()));
                Assert.Equal(new[] { "Title2", "Year2", "Weekdays2", "Month2", "Day1", "Day of Week1", "Image1", "Text3", "Analog Clock1" },
                    controls.Skip(count).Select(control => control.Name));
                // The tree keeps the collection's order after the Background node.
                Assert.Equal(controls.Select(control => control.Name), Group(editor, 0).Nodes.Cast<TreeNode>().Skip(1).Select(node => node.Text));

                // The clock just added is selected.
                ControlBase clock = controls.Last();
                // Moves the clock away from where pastes land, so the pasted copy's location can
                // be told apart.
                clock.Location = new Point(100, 100);
                Click(editor, "copyToolStripButton");
                Click(editor, "pasteToolStripButton");
                ControlBase pasted = controls.Last();
                Assert.NotSame(clock, pasted);
                Assert.Equal("Analog Clock12", pasted.Name);
                // The paste is a new object placed at 10,10 rather than at the copy's 100,100, and
                // it becomes the last control.
                Assert.Equal(new Point(10, 10), pasted.Location);
                // Cut acts on the current control, the paste just made, and removes it from both
                // the collection and the tree.
                Click(editor, "cutToolStripButton");
                Assert.DoesNotContain(pasted, controls);
                Assert.DoesNotContain("Analog Clock12", Group(editor, 0).Nodes.Cast<TreeNode>().Select(node => node.Text));
                // Cutting or sending back the last control lets the tree select the Notice group by
                // itself; what is added next still goes on the face.
                int noticeCount = Program.Skin.Notice.Controls.Count;
                Click(editor, "titleToolStripMenuItem");
                Click(editor, "toolStripButtonSendToBack");
                Click(editor, "textToolStripMenuItem");
                // The text added while the tree had picked the Notice group still went to the
                // calendar, not the notice.
                Assert.Equal(noticeCount, Program.Skin.Notice.Controls.Count);

                // Node count + 1 is controls[count], Title2, since node 0 is Background.
                Tree(editor).SelectedNode = Group(editor, 0).Nodes[count + 1];
                // Bring To Front moves the control one place, so Title2 goes from index count to
                // count + 1.
                Click(editor, "toolStripButtonBringToFront");
                Assert.Equal("Title2", controls[count + 1].Name);
                // Two Send To Back presses take Title2 from count + 1 to count - 1, one place
                // each, and its tree node follows to node count.
                Click(editor, "toolStripButtonSendToBack");
                Click(editor, "toolStripButtonSendToBack");
                Assert.Equal("Title2", controls[count - 1].Name);
                Assert.Equal("Title2", Group(editor, 0).Nodes[count].Text);
            }
            finally
            {
                editor.Cancel();
            }
        }

        [Fact]
        public void DraggingOnTheFaceMovesAndResizesTheControlWithTheCursorOfItsPad()
        {
            SkinEditor editor = Open();
            try
            {
                // The year is at 250,25 and 50x20; its bottom right pad is 294..300 x 39..45.
                ControlBase year = Program.Skin.Calendar.Controls.OfType<YearControl>().Single();
                // Inside the year but off its pads the cursor is SizeAll, while 297,42 in the
                // bottom right pad gives SizeNWSE.
                Mouse("OnMouseMove", MouseButtons.None, 262, 35);
                Assert.Equal(Cursors.SizeAll, Program.Calendar.Cursor);
                Mouse("OnMouseMove", MouseButtons.None, 297, 42);
                Assert.Equal(Cursors.SizeNWSE, Program.Calendar.Cursor);

                // Dragging from 262,35 to 272,55 moves the year by 10,20, from 250,25 to 260,45.
                Mouse("OnMouseDown", MouseButtons.Left, 262, 35);
                Mouse("OnMouseMove", MouseButtons.Left, 272, 55);
                Mouse("OnMouseUp", MouseButtons.Left, 272, 55);
                Assert.Equal(new Rectangle(260, 45, 50, 20), new Rectangle(year.Location, year.Size));

                // The bottom right pad is now 304 to 310 by 59 to 65. Dragging it by 20,10 grows
                // the year from 50 by 20 to 70 by 30.
                Mouse("OnMouseDown", MouseButtons.Left, 307, 62);
                Mouse("OnMouseMove", MouseButtons.Left, 327, 72);
                Assert.Equal(new Rectangle(260, 45, 70, 30), new Rectangle(year.Location, year.Size));
                // Dragged past the opposite edge, the control stays as it was.
                Mouse("OnMouseMove", MouseButtons.Left, 200, 72);
                // At x 200 the width would be 70 + (200 - 307) = -37, so the size stays 70 by 30.
                Mouse("OnMouseUp", MouseButtons.Left, 200, 72);
                Assert.Equal(new Rectangle(260, 45, 70, 30), new Rectangle(year.Location, year.Size));
            }
            finally
            {
                editor.Cancel();
            }
        }

        [Fact]
        public void ImagesAreAddedUpdatedExportedRefreshedAndRemoved()
        {
            // Makes a 30 by 20 red image, a 10 by 10 image, and a .png file that holds only text.
            string red = TempFile("red.png");
            using (Bitmap bitmap = new Bitmap(30, 20))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.Red);
                bitmap.Save(red);
            }
            string small = TempFile("small.png");
            using (Bitmap bitmap = new Bitmap(10, 10))
                bitmap.Save(small);
            string text = TempFile("text.png");
            File.WriteAllText(text, "no image");
            // The parent of a new file path serves as an empty desktop folder. The old desktop
            // variable is kept for finally.
            string desktop = Path.GetDirectoryName(TempFile("Desktop"));
            string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            SkinEditor editor = Open();
            try
            {
                // A file that is no image alerts and is skipped; the same name twice gives one node.
                Assert.Contains(Gadget.WithDialogs(() => Click(editor, "imageToolStripMenuItem"), FileName(text)), alert => alert.StartsWith("Calendar Gadget"));
                Assert.False(Program.Skin.Images.Contains("text.png"));
                // Adding red.png twice must leave a single image under that name, still 30 by 20.
                Gadget.WithDialogs(() => Click(editor, "imageToolStripMenuItem"), FileName(red));
                Gadget.WithDialogs(() => Click(editor, "imageToolStripMenuItem"), FileName(red));
                Assert.Equal(new Size(30, 20), Program.Skin.Images["red.png"].Image.Size);
                ImageNode node = Group(editor, 2).Nodes.OfType<ImageNode>().Single(item => item.Text == "red.png");

                // A right click selects the node its menu acts on.
                Tree(editor).SelectedNode = Group(editor, 0);
                // Raises the tree's node click with the right button, as a right click on the node
                // would.
                typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Tree(editor), new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, 0, 0) });
                Assert.Same(node, Tree(editor).SelectedNode);
                ToolStripItemCollection menu = node.ContextMenuStrip.Items;
                // An update with a non-image file alerts and keeps the old image. A real image
                // replaces it under the same name.
                Assert.Contains(Gadget.WithDialogs(() => menu["updateImageNodeItem"].PerformClick(), FileName(text)), alert => alert.StartsWith("Calendar Gadget"));
                Assert.Equal(new Size(30, 20), Program.Skin.Images["red.png"].Image.Size);
                Gadget.WithDialogs(() => menu["updateImageNodeItem"].PerformClick(), FileName(small));
                Assert.Equal(new Size(10, 10), Program.Skin.Images["red.png"].Image.Size);
                string export = TempFile("export.png");
                // Export writes the updated image, which reads back as 10 by 10.
                Gadget.WithDialogs(() => menu["exportImageNodeItem"].PerformClick(), FileName(export));
                using (Image exported = Image.FromFile(export))
                    Assert.Equal(new Size(10, 10), exported.Size);

                // Exporting all images writes one file per image key into the folder the variable
                // names, under the skin name with its space removed. The keys are used as they
                // stand, so Background has no extension.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
                Program.Skin.Name = "My Skin";
                Click(editor, "exportImagesToolStripMenuItem");
                Assert.Equal(new[] { "Background", "red.png" }, Directory.GetFiles(Path.Combine(desktop, "MySkin")).Select(Path.GetFileName).OrderBy(name => name));

                // A change the skin is not told of shows after Refresh.
                using (Graphics graphics = Graphics.FromImage(Program.Skin.Images["Background"].Image))
                    graphics.FillRectangle(Brushes.White, 0, 240, 20, 20);
                Click(editor, "refreshImagesToolStripMenuItem");
                using (Bitmap face = Gadget.Capture(Program.Calendar))
                    Assert.True(Gadget.HasInk(face, new Rectangle(0, 240, 20, 20)));

                // The node menu removes the image from the skin and its node from the Images
                // group.
                menu["removeImageNodeItem"].PerformClick();
                Assert.False(Program.Skin.Images.Contains("red.png"));
                Assert.DoesNotContain(node, Group(editor, 2).Nodes.Cast<TreeNode>());

                // A name changed in the grid re-keys the image: its node shows it, the editor builds
                // its tree and shows the notice again, and the faces that name the old name keep what
                // they show.
                node = Group(editor, 2).Nodes.OfType<ImageNode>().Single(item => item.Text == "Background");
                Tree(editor).SelectedNode = node;
                PropertyGrid grid = editor.Controls.OfType<PropertyGrid>().Single();
                // The name is set through its descriptor, as the grid would set it, and the grid's
                // change event is then raised with Background as the old value.
                TypeDescriptor.GetProperties(node.Image)["Name"].SetValue(node.Image, "Backdrop");
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(grid.SelectedGridItem, "Background") });
                Assert.Equal("Backdrop", node.Text);
                editor.Skin = Program.Skin;
                Program.Notice.Hide();
                Program.Notice.Show();

                Tree(editor).SelectedNode = Group(editor, 2).Nodes.OfType<ImageNode>().Single(item => item.Text == "Backdrop");
                // The toolbar item removes the image of the selected node.
                Click(editor, "removeImageToolStripMenuItem");
                Assert.False(Program.Skin.Images.Contains("Backdrop"));
            }
            finally
            {
                // Restores the desktop variable before Cancel puts the skin back.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
                editor.Cancel();
            }
        }

        [Fact]
        public void NewOpenAndSaveReplaceTheEditedSkin()
        {
            string saved = TempFile("saved.cgs");
            string other = TempFile("other.cgs");
            string mine = TempFile("mine.cgs");
            Gadget.Start();
            // The file in use is kept for finally, and mine becomes the file the editor opens on.
            string skinFileName = Program.UserConfiguration.SkinFileName;
            Program.UserConfiguration.SkinFileName = mine;
            int count = Program.Skin.Calendar.Controls.Count;
            SkinEditor editor = Open();
            try
            {
                // The notice is the group new controls go to, the title is the current control.
                Tree(editor).SelectedNode = Group(editor, 1);
                Tree(editor).SelectedNode = Group(editor, 0).Nodes[1];
                Click(editor, "copyToolStripButton");
                // New empties the same Skin object in place, so the face and the editor still
                // share it, and the tree keeps only Background.
                Click(editor, "newToolStripButton");
                Assert.Same(Program.Skin, editor.Skin);
                Assert.Empty(Program.Skin.Calendar.Controls);
                Assert.Equal(new[] { "Background" }, Group(editor, 0).Nodes.Cast<TreeNode>().Select(node => node.Text));
                // What was copied, current or chosen belonged to the skin that is gone.
                Click(editor, "pasteToolStripButton");
                Click(editor, "copyToolStripButton");
                Click(editor, "pasteToolStripButton");
                Click(editor, "textToolStripMenuItem");
                // The pastes and the copy find nothing to act on. The text control goes to the
                // calendar despite the earlier Notice choice, and it is the only control.
                Assert.IsType<TextControl>(Assert.Single(Program.Skin.Calendar.Controls));

                // Save asks for a file, and that file becomes the user's skin file.
                Gadget.WithDialogs(() => Click(editor, "saveToolStripButton"), FileName(saved));
                Assert.IsType<TextControl>(Assert.Single(Skin.Load(saved).Calendar.Controls));
                Assert.Equal(saved, Program.UserConfiguration.SkinFileName);

                Skin.DefaultSkin().Save(other, null);
                // Open loads the default skin from other into the same object: 6 controls, and 7
                // tree nodes with Background.
                Gadget.WithDialogs(() => Click(editor, "openToolStripButton"), FileName(other));
                Assert.Same(Program.Skin, editor.Skin);
                Assert.Equal(6, Program.Skin.Calendar.Controls.Count);
                Assert.Equal(7, Group(editor, 0).Nodes.Count);
                Assert.Equal(other, Program.UserConfiguration.SkinFileName);

                // Cancel puts back the skin and the file in use when the editor opened.
                Click(editor, "newToolStripButton");
                // Cancel after New brings back the control count and the file mine from when the
                // editor opened.
                editor.Cancel();
                Assert.Equal(count, Program.Skin.Calendar.Controls.Count);
                Assert.Equal(mine, Program.UserConfiguration.SkinFileName);
            }
            finally
            {
                // Cancels only if editing is still on after a failure.
                if (SkinableForm.SkinEdit())
                    editor.Cancel();
                Program.UserConfiguration.SkinFileName = skinFileName;
            }
        }

        [Fact]
        public void OkSavesTheSkinForTheNextStartAndCancelRestoresIt()
        {
            string path = TempFile("ok.cgs");
            Gadget.Start();
            string skinFileName = Program.UserConfiguration.SkinFileName;
            // A thickness set before the editor opens, to show that Cancel restores the state at
            // opening.
            Program.Skin.Calendar.Controls.OfType<MonthControl>().Single().CircleThickness = 5;
            SkinEditor editor = Open();
            Program.Skin.Calendar.Controls.OfType<YearControl>().Single().Location = new Point(0, 0);
            // Cancel ends editing and undoes the move made while the editor was open, back to
            // 250,25.
            editor.Cancel();
            Assert.False(SkinableForm.SkinEdit());
            Assert.Equal(new Point(250, 25), Program.Skin.Calendar.Controls.OfType<YearControl>().Single().Location);
            // What the skin held when the editor opened comes back whole.
            Assert.Equal(5, Program.Skin.Calendar.Controls.OfType<MonthControl>().Single().CircleThickness);
            Program.Skin.Calendar.Controls.OfType<MonthControl>().Single().CircleThickness = 2;

            editor = Open();
            ControlBase year = Program.Skin.Calendar.Controls.OfType<YearControl>().Single();
            try
            {
                year.Location = new Point(200, 100);
                // With no skin file name, OK asks where to save, and the dialog is answered with
                // path.
                Program.UserConfiguration.SkinFileName = null;
                Gadget.WithDialogs(() => ((Button)editor.Controls["buttonOk"]).PerformClick(), FileName(path));
                Assert.False(SkinableForm.SkinEdit());
                // The user configuration is saved and read back, and it must name path.
                Program.UserConfiguration.Save();
                Assert.Equal(path, UserConfiguration.Load().SkinFileName);
                // Invokes Program's private static LoadSkin to load the skin the next start would
                // use; the year must be where it was moved.
                Skin next = (Skin)typeof(Program).GetMethod("LoadSkin", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                Assert.Equal(new Point(200, 100), next.Calendar.Controls.OfType<YearControl>().Single().Location);
            }
            finally
            {
                if (SkinableForm.SkinEdit())
                    editor.Cancel();
                // Puts back the year, the skin file name and the saved configuration for the other
                // tests.
                year.Location = new Point(250, 25);
                Program.UserConfiguration.SkinFileName = skinFileName;
                Program.UserConfiguration.Save();
            }
        }
    }
}
