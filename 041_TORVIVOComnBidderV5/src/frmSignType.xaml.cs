/*
 * Shows up to three seals, each decoded from its base64 Image and paired with a combo box whose
 * selected index is the seal's Sort minus one. The seal count decides which panels are visible and
 * how wide the window is. The selection handler keeps the chosen indices distinct: picking a value
 * that another combo already holds clears that combo and restores its border. Save is enabled only
 * when every shown seal has a selection. On OK the indices are written back into the Sort of the
 * caller's seal objects, and the Closing handler turns the Result flag into DialogResult.
 */
using TORVIVO.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace TORVIVO.ComnBidderV5
{
    /// <summary>
    /// frmSignType.xaml 的交互逻辑
    /// </summary>
    public partial class frmSignType : Window
    {
        /// <summary>
        /// Holds the caller's list reference; btnOK_Click writes Sort into these same objects, so
        /// the caller sees the new values after the dialog closes.
        /// </summary>
        List<seal> _seals = new List<seal>();
        public ImageSource image1 { get; set; }

        public ImageSource image2 { get; set; }

        public ImageSource image3 { get; set; }

        public ObservableCollection<signItem> signItems = new ObservableCollection<signItem>();
        bool Result = false;
        public frmSignType(List<seal> seals)
        {
            InitializeComponent();
            this.DataContext = this;
            _seals = seals;
            initData(seals);
        }
        /// <summary>
        /// The checks are sequential, not exclusive, so later blocks override earlier ones: with
        /// two seals the width stays 400, sp2 is shown and sp3 hidden; with three seals the width
        /// becomes 580. With zero seals nothing is filled in and save stays disabled.
        /// </summary>
        void initData(List<seal> _seals)
        {
            if (_seals.Count > 0)
            {
                // ConvertBase64ToImageSource returns null when decoding fails, which leaves the
                // image empty.
                this.image1 = this.ConvertBase64ToImageSource(_seals[0].Image);
                // Sort is 1-based, so Sort 1 selects index 0 and Sort 0 gives -1, which means no
                // selection.
                signImageType01.SelectedIndex = _seals[0].Sort - 1;
                signImage01.Source = this.image1;
                this.Width = 400;
                if (_seals.Count == 1)
                {
                    sp2.Visibility = Visibility.Collapsed;
                    sp3.Visibility = Visibility.Collapsed;
                }
            }

            if (_seals.Count > 1)
            {
                this.image2 = this.ConvertBase64ToImageSource(_seals[1].Image);
                signImageType02.SelectedIndex = _seals[1].Sort - 1;
                signImage02.Source = this.image2;
                this.Width = 400;
                sp2.Visibility = Visibility.Visible;
                sp3.Visibility = Visibility.Collapsed;
            }

            if (_seals.Count > 2)
            {
                this.image3 = this.ConvertBase64ToImageSource(_seals[2].Image);
                signImageType03.SelectedIndex = _seals[2].Sort - 1;
                signImage03.Source = this.image3;
                this.Width = 580;
                sp3.Visibility = Visibility.Visible;
            }

            // A seal count of 1, 2 or 3 needs that many selections; with any other count none of
            // the checks matches and the button stays disabled.
            btnSave.IsEnabled = false;
            if (_seals.Count == 1 && signImageType01.SelectedIndex > -1)
            {
                btnSave.IsEnabled = true;
            }
            if (_seals.Count == 2 && signImageType01.SelectedIndex > -1 && signImageType02.SelectedIndex > -1)
            {
                btnSave.IsEnabled = true;
            }
            // The non-short-circuit & gives the same result as && here, because each operand is a
            // plain comparison.
            if (_seals.Count == 3 && signImageType01.SelectedIndex > -1 & signImageType02.SelectedIndex > -1 & signImageType03.SelectedIndex > -1)
            {
                btnSave.IsEnabled = true;
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.DialogResult = this.Result;
        }
        private void btnColse_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Converts back to 1-based Sort; a combo left at -1 would store 0.
                if (_seals.Count > 0) _seals[0].Sort = signImageType01.SelectedIndex + 1;
                if (_seals.Count > 1) _seals[1].Sort = signImageType02.SelectedIndex + 1;
                if (_seals.Count > 2) _seals[2].Sort = signImageType03.SelectedIndex + 1;
                
                Result = true;
                this.Close();
            }
            catch (Exception exp)
            {
                exp.LogAndShow();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = false;
            this.Close();
        }

        private void signImageType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox comboxType = sender as System.Windows.Controls.ComboBox;
            // The three blocks are symmetric. A valid selection removes the border from its own
            // image and clears any other combo holding the same index. For example, with combos at
            // 0, 1, 2, setting the third to 0 resets the first to -1 and gives its border
            // thickness 1, which disables save.
            if (comboxType.Name == "signImageType01" && comboxType.SelectedIndex > -1)
            {
                signImageBorder01.BorderThickness = new Thickness(0);
                if (comboxType.SelectedIndex == signImageType02.SelectedIndex)
                {
                    // Setting -1 raises SelectionChanged again for that combo, but the
                    // SelectedIndex > -1 test fails there, so only the enable check below runs.
                    signImageType02.SelectedIndex = -1;
                    signImageBorder02.BorderThickness = new Thickness(1);
                }
                if (comboxType.SelectedIndex == signImageType03.SelectedIndex)
                {
                    signImageType03.SelectedIndex = -1;
                    signImageBorder03.BorderThickness = new Thickness(1);
                }
            }
            if (comboxType.Name == "signImageType02" && comboxType.SelectedIndex > -1)
            {
                signImageBorder02.BorderThickness = new Thickness(0);
                if (comboxType.SelectedIndex == signImageType01.SelectedIndex)
                {
                    signImageType01.SelectedIndex = -1;
                    signImageBorder01.BorderThickness = new Thickness(1);
                }
                if (comboxType.SelectedIndex == signImageType03.SelectedIndex)
                {
                    signImageType03.SelectedIndex = -1;
                    signImageBorder03.BorderThickness = new Thickness(1);
                }
            }
            if (comboxType.Name == "signImageType03" && comboxType.SelectedIndex > -1)
            {
                signImageBorder03.BorderThickness = new Thickness(0);
                if (comboxType.SelectedIndex == signImageType02.SelectedIndex)
                {
                    signImageType02.SelectedIndex = -1;
                    signImageBorder02.BorderThickness = new Thickness(1);
                }
                if (comboxType.SelectedIndex == signImageType01.SelectedIndex)
                {
                    signImageType01.SelectedIndex = -1;
                    signImageBorder01.BorderThickness = new Thickness(1);
                }
            }

            // Same enable rule as in initData, recomputed after every selection change.
            btnSave.IsEnabled = false;
            if (_seals.Count == 1 && signImageType01.SelectedIndex > -1)
            {
                btnSave.IsEnabled = true;
            }
            if (_seals.Count == 2 && signImageType01.SelectedIndex > -1 && signImageType02.SelectedIndex > -1)
            {
                btnSave.IsEnabled = true;
            }
            if (_seals.Count == 3 && signImageType01.SelectedIndex > -1 & signImageType02.SelectedIndex > -1 & signImageType03.SelectedIndex > -1)
            {
                btnSave.IsEnabled = true;
            }
        }
        /// <summary>
        /// Returns null on any exception, whether the base64 or the image data is invalid.
        /// </summary>
        private ImageSource ConvertBase64ToImageSource(string base64String)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(base64String);
                System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
                using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length))
                {
                    ms.Write(bytes, 0, bytes.Length);
                    // Write leaves the position at the end, so it is reset to 0 before the bitmap
                    // reads the stream.
                    ms.Position = 0;
                    image.BeginInit();
                    image.StreamSource = ms;
                    // OnLoad makes the bitmap read all data during EndInit, so the stream can be
                    // disposed when the using block ends.
                    image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    image.EndInit();
                }

                return image;

            }
            catch (Exception)
            {

                return null;
            }
        }
    }
    /// <summary>
    /// Plain property bag with no behavior of its own.
    /// </summary>
    public class signItem
    {
        public string signTypeItemName { get; set; }
        public int signTypeItemIndex { get; set; }

        public int signImageTypeEmptyWidth { get; set; }

        public string image { get; set; }

        public ImageSource imageSource { get; set; }
    }
}
