/*
 * Computes the dots per inch an eye can resolve at a given viewing distance and acuity, then the
 * pixel size a picture with the typed sides needs at that density. Every text or selection change
 * re-parses the inputs into fields. The distance and acuity path runs CalcolaDPI before
 * CalcolaRisoluzione, which reads the shared DPI field. Each handler stops at the first empty or
 * unparseable input, leaving the earlier outputs on screen.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace RisoluzioneDPI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private double DistanzaInch;
        private double DistanzaCm;
        /// <summary>
        /// Stays 0 until CalcolaDPI first runs, and CalcolaRisoluzione checks for that before
        /// computing pixels.
        /// </summary>
        private double DPI;
        /// <summary>
        /// Radians per arc second; every acuity choice is a multiple of it.
        /// </summary>
        private double SecToRad = 4.848136811e-6;
        private double LatoOri;
        private double LatoVer;
        private double Abbondanza;
        private double DistanzaConsigliata;
        private double PixelOri;
        private double PixelVer;
        /// <summary>
        /// Multiplier on the megapixel count, 1 or 2 from cbBayer; any other index leaves its last
        /// value.
        /// </summary>
        private double Bayer;
        /// <summary>
        /// Angular size of the smallest resolvable detail, in radians.
        /// </summary>
        private double Acuita;
        /// <summary>
        /// Typed numbers are read with the Italian decimal comma whatever the system culture.
        /// </summary>
        private static readonly CultureInfo CulturaInput = CultureInfo.GetCultureInfo("it-IT");

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting these indices can raise SelectionChanged. The explicit calls below still
            // fill Acuita and DistanzaCm if no event fired.
            cbAcuita.SelectedIndex = 2;
            cbBayer.SelectedIndex = 0;
            ValidaAcuita();
            ValidaDistanza();
        }

        private Boolean ValidaDistanza()
        {
            if (tbDistanza.Text != String.Empty)
            {
                // A typed dot is turned into a comma, which TryParse reads as the decimal separator
                // of the Italian culture whatever the system culture; setting Text re-raises
                // TextChanged and the caret goes after the comma.
                if (tbDistanza.Text.Contains('.'))
                {
                    tbDistanza.Text = tbDistanza.Text.Replace(".", ",");
                    tbDistanza.SelectionStart = tbDistanza.Text.IndexOf(',') + 1;
                    tbDistanza.SelectionLength = 0;
                    tbDistanza.Focus();
                }
                // On failure TryParse stores 0 in DistanzaCm, and the false return keeps the
                // handlers from recomputing.
                return Double.TryParse(tbDistanza.Text, NumberStyles.Float | NumberStyles.AllowThousands, CulturaInput, out DistanzaCm);
            }
            else return false;
        }

        private Boolean ValidaAcuita()
        {
            // Index i maps to 30 + 5i arc seconds. Any other index, such as -1 with nothing
            // selected, leaves Acuita unchanged, yet the method still returns true.
            switch (cbAcuita.SelectedIndex)
            {
                case 0: Acuita = SecToRad * 30; break;
                case 1: Acuita = SecToRad * 35; break;
                case 2: Acuita = SecToRad * 40; break;
                case 3: Acuita = SecToRad * 45; break;
                case 4: Acuita = SecToRad * 50; break;
                case 5: Acuita = SecToRad * 55; break;
                case 6: Acuita = SecToRad * 60; break;
            }
            return true;
        }

        private void cbAcuita_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The && short-circuits, so later validators run only if earlier ones pass. DPI is
            // refreshed before the sizes are checked because CalcolaRisoluzione reads it.
            if (ValidaDistanza() && ValidaAcuita())
            {
                CalcolaDPI();

                if (ValidaLatoOri() && ValidaLatoVer() && ValidaAbbondanza()) CalcolaRisoluzione();
            }
        }

        private void CalcolaDPI()
        {
            DistanzaInch = DistanzaCm / 2.54;
            // Size of one resolvable detail at this distance, inverted to get dots per inch.
            // Example: 100 cm and 40 arc seconds give about 39.37 in, a 0.00763 in dot, so
            // roughly 131 DPI.
            DPI = 1 / (2 * DistanzaInch * Math.Tan(Acuita / 2));
            tbDPI.Text = DPI.ToString("F");
        }

        private void tbDistanza_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ValidaDistanza() && ValidaAcuita())
            {
                CalcolaDPI();

                if (ValidaLatoOri() && ValidaLatoVer() && ValidaAbbondanza()) CalcolaRisoluzione();
            }
        }

        private Boolean ValidaLatoOri()
        {
            // Same empty check and dot-to-comma rewrite as ValidaDistanza, for the horizontal
            // side.
            if (tbLatoOri.Text != String.Empty)
            {
                if (tbLatoOri.Text.Contains('.'))
                {
                    tbLatoOri.Text = tbLatoOri.Text.Replace(".", ",");
                    tbLatoOri.SelectionStart = tbLatoOri.Text.IndexOf(',') + 1;
                    tbLatoOri.SelectionLength = 0;
                    tbLatoOri.Focus();
                }
                return Double.TryParse(tbLatoOri.Text, NumberStyles.Float | NumberStyles.AllowThousands, CulturaInput, out LatoOri);
            }
            else return false;
        }

        private Boolean ValidaLatoVer()
        {
            if (tbLatoVer.Text != String.Empty)
            {
                if (tbLatoVer.Text.Contains('.'))
                {
                    tbLatoVer.Text = tbLatoVer.Text.Replace(".", ",");
                    tbLatoVer.SelectionStart = tbLatoVer.Text.IndexOf(',') + 1;
                    tbLatoVer.SelectionLength = 0;
                    tbLatoVer.Focus();
                }
                return Double.TryParse(tbLatoVer.Text, NumberStyles.Float | NumberStyles.AllowThousands, CulturaInput, out LatoVer);
            }
            else return false;
        }

        /// <summary>
        /// The parsed value is added to both ends of the longer side in CalcolaRisoluzione.
        /// </summary>
        private Boolean ValidaAbbondanza()
        {
            if (tbAbbondanza.Text != String.Empty)
            {
                if (tbAbbondanza.Text.Contains('.'))
                {
                    tbAbbondanza.Text = tbAbbondanza.Text.Replace(".", ",");
                    tbAbbondanza.SelectionStart = tbAbbondanza.Text.IndexOf(',') + 1;
                    tbAbbondanza.SelectionLength = 0;
                    tbAbbondanza.Focus();
                }
                return Double.TryParse(tbAbbondanza.Text, NumberStyles.Float | NumberStyles.AllowThousands, CulturaInput, out Abbondanza);
            }
            else return false;
        }

        private void CalcolaRisoluzione()
        {
            switch (cbBayer.SelectedIndex)
            {
                case 0: Bayer = 1; break;
                case 1: Bayer = 2; break;
            }
            double LatoMaggiore;
            // Example: sides 30 by 20 with an Abbondanza of 0.5 give 31.
            if (LatoOri >= LatoVer) LatoMaggiore = LatoOri + 2 * Abbondanza; else LatoMaggiore = LatoVer + 2 * Abbondanza;
            double AngoloVisuale = 60;
            double AngoloVisuale_Rad = AngoloVisuale * Math.PI / 180;
            // cos(30°) ≈ 0.866, so 31 gives a suggested distance of about 26.85, in the unit of
            // the sides.
            DistanzaConsigliata = LatoMaggiore * Math.Cos(AngoloVisuale_Rad / 2);
            tbDistanzaConsigliata.Text = DistanzaConsigliata.ToString("F");
            // Skipped while no distance has produced a DPI yet; the suggested distance above is
            // shown regardless.
            if (DPI != 0)
            {
                // Sides are turned into inches, then multiplied by DPI: 30 at 131 DPI is about
                // 11.81 in, or 1547 pixels.
                PixelOri = (LatoOri / 2.54) * DPI;
                PixelVer = (LatoVer / 2.54) * DPI;
                tbRisOrizzontale.Text = PixelOri.ToString("F0");
                tbRisVerticale.Text = PixelVer.ToString("F0");
                // Example: about 1547 × 1031 pixels gives 1.60, or about 3.19 when Bayer is 2. F0
                // above only rounds the display.
                double MegaPixel = (PixelOri * PixelVer) / 1000000 * Bayer;
                tbMegaPixel.Text = MegaPixel.ToString("F");
            }
        }

        private void tbLatoOri_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ValidaLatoOri() && ValidaLatoVer() && ValidaAbbondanza()) CalcolaRisoluzione();
        }

        private void tbLatoVer_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each size handler parses its own box first, and all three must parse before
            // recomputing.
            if (ValidaLatoVer() && ValidaLatoOri() && ValidaAbbondanza()) CalcolaRisoluzione();
        }

        private void tbAbbondanza_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ValidaAbbondanza() && ValidaLatoOri() && ValidaLatoVer()) CalcolaRisoluzione();
        }

        private void cbBayer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ValidaAbbondanza() && ValidaLatoOri() && ValidaLatoVer()) CalcolaRisoluzione();
        }

        private void btInfo_Click(object sender, RoutedEventArgs e)
        {
            // Passes this window's bounds so the dialog can place itself alongside. ShowDialog
            // blocks this window until it closes.
            wInfo wInfo = new wInfo(this.Left, this.Top, this.Width, this.Height);
            wInfo.ShowDialog();
        }
    }
}
