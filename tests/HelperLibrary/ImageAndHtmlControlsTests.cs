/*
 * Checks the HTML grid adapters and the image and colour helpers by rendering small fixed inputs
 * and comparing exact markup, pixels or sizes. The grid tests fill content items with field values
 * and pass them through an adapter. They then compare the whole string, which pins down every
 * escaping rule and the order of the attributes. The image tests build solid-colour canvases with
 * Canvas, then combine, rotate, resize or reflect them. They probe single pixels whose colour
 * follows from the geometry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using HelperLibrary;
using HelperLibrary.ExtendableHTMLGrid;
using Xunit;

namespace Tests.HelperLibrary
{
    public class ImageAndHtmlControlsTests
    {
        [Fact]
        public void CommonHTMLAdapter_FillsTheLayoutPerItem_WithClientFieldsAsAttributes()
        {
            // {$Missing} has no field in the item and is expected to render as nothing. Each
            // {$Key} that has a value is HTML-escaped, so "Ann & Bob" becomes "Ann &amp; Bob".
            var adapter = new CommonHTMLAdapter("<b>{$Name}</b>{$Missing} #{$Id}");
            // A client-side field becomes a data- attribute. The space in "Wait Time" turns into a
            // hyphen, and quotes in the value are escaped as &quot;.
            adapter.ClientSideFields.Add("Wait Time");
            var items = new List<IExtendableHTMLContent>();
            // The second item has an empty wait time, and its expected markup carries no
            // data-Wait-Time attribute, so empty client fields are left out.
            foreach (var (id, name, wait) in new[] { (1, "Ann & Bob", "5 \"min\""), (2, "Cid", "") })
            {
                var item = new CommonHTMLContent { Id = id };
                item.Contents["Name"] = name;
                item.Contents["Id"] = id.ToString();
                item.Contents["Wait Time"] = wait;
                items.Add(item);
            }

            string html = new ExtendableHTMLGrid { GridAdapter = adapter }.GetPartialUpdate(items);

            Assert.Equal("<div id=\"extHGrid\">" +
                "<div class=\"extHAdapterWrapper\" onclick=\"itemClick(this)\" data-id=\"1\" data-Wait-Time=\"5 &quot;min&quot;\"><b>Ann &amp; Bob</b> #1</div>" +
                "<div class=\"extHAdapterWrapper\" onclick=\"itemClick(this)\" data-id=\"2\"><b>Cid</b> #2</div></div>", html);
            // Without an adapter the grid still returns its wrapper div, holding a message instead
            // of the items.
            Assert.Equal("<div id=\"extHGrid\">Invalid Grid, Adapter is unset</div>", new ExtendableHTMLGrid().GetPartialUpdate(items));
        }

        [Fact]
        public void StatusBoardHTMLAdapter_RendersTheWaitTimeAndUserAttributes()
        {
            // {$SYS_WAITTIME} is replaced by a wrapper div that carries the start and end stamps
            // as attributes and the elapsed time as its text.
            var adapter = new StatusBoardHTMLAdapter("{$Name}: {$SYS_WAITTIME}");
            adapter.ClientSideFields.Add("Desk");
            // The constructor arguments come out as data-user, data-group, data-userid and
            // data-usertype, and the group A<B checks escaping. The span between start and end is
            // one day, 2 h, 2 min and 3 s, shown as 26:02:03, so the hours are not capped at 24.
            var user = new StatusBoardHTMLContent(7, "A<B", "u7", 2) { WaitTimeStart = "2024-05-17 08:00:00", WaitTimeEnd = "2024-05-18 10:02:03" };
            user.Contents["Name"] = "Ann";
            user.Contents["Desk"] = "3";

            Assert.Equal("<div class=\"extHAdapterWrapper\" onclick=\"userClick(this)\" data-id=\"7\" data-user=\"7\" data-group=\"A&lt;B\" " +
                "data-userid=\"u7\" data-usertype=\"2\" data-Desk=\"3\">Ann: <div class=\"wTimeWrapper\" data-waitstart=\"2024-05-17 08:00:00\" " +
                "data-waitend=\"2024-05-18 10:02:03\">26:02:03</div></div>", adapter.GetView(user));
        }

        /// <summary>Mono gives a new bitmap a resolution of 0, which Resize and DrawReflection copy.</summary>
        static Bitmap Canvas(int width, int height, Color color)
        {
            // Clearing through Graphics fills every pixel, so later probes see exactly this
            // colour.
            var bmp = new Bitmap(width, height);
            bmp.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(color);
            return bmp;
        }

        [Fact]
        public void CompoundImageList_BadgesGreysAndFlips_AndCachesByName()
        {
            Bitmap background = Canvas(10, 10, Color.Red), badge = Canvas(3, 3, Color.Blue);
            using (var images = new CompoundImageList())
            {
                // The 3x3 badge sits in the bottom-right corner of the 10x10 background, covering
                // pixels 7 to 9 on each axis. So (7,7) is blue and (6,9), just left of it, stays
                // red. The source background keeps red at (9,9), which shows the badge is drawn on
                // a copy.
                Bitmap badged = images.GetOrAddItem("badged", background, badge, CompoundImagePosition.BottomRight);
                Assert.Equal((Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.Red.ToArgb()),
                    (badged.GetPixel(6, 9).ToArgb(), badged.GetPixel(7, 7).ToArgb(), background.GetPixel(9, 9).ToArgb()));
                // A second request under the same name returns the cached bitmap and ignores the
                // new background and the null badge.
                Assert.Same(badged, images.GetOrAddItem("badged", Canvas(10, 10, Color.Green), null));
                // AddItem with a name already in the list throws instead of replacing the entry.
                Assert.Throws<PException>(() => images.AddItem("badged", background, badge, CompoundImagePosition.TopLeft, false));

                Assert.Same(badged, images.GetImage("badged"));

                // Greyscale plus a horizontal flip. The white badge placed top-left ends up on the
                // right, covering (9,2). Red 255,0,0 turns into 85,85,85, one third of 255, while
                // white stays white.
                Bitmap grey = images.GetOrAddItem("grey", background, Canvas(3, 3, Color.White), CompoundImagePosition.TopLeft, true, FlipMode.Horizontal);
                Assert.Equal((Color.FromArgb(85, 85, 85).ToArgb(), Color.White.ToArgb()), (grey.GetPixel(0, 0).ToArgb(), grey.GetPixel(9, 2).ToArgb()));
            }
        }

        [Fact]
        public void CompoundImageItem_RotatesResizesAndReflects()
        {
            // The single-argument Resize reads 200 as a percentage, so 20x20 becomes 40x40.
            Bitmap square = CompoundImageItem.Resize(Canvas(20, 20, Color.White), 200);
            square.SetPixel(0, 0, Color.Black);

            Assert.Equal(new Size(40, 40), square.Size);
            // Rotating by -270 moves the black top-left pixel to the top-right corner (39,0).
            Assert.Equal(Color.Black.ToArgb(), CompoundImageItem.Rotate(square, -270).GetPixel(39, 0).ToArgb());
            // A full turn returns the same instance, not a new bitmap.
            Assert.Same(square, CompoundImageItem.Rotate(square, 360));
            // A 45 degree turn leaves the corners transparent, since the rotated square no longer
            // covers them.
            Assert.Equal(0, CompoundImageItem.Rotate(square, 45).GetPixel(0, 0).A);
            // The two-bound Resize keeps the aspect ratio: 8x4 fitted into 4x4 scales by one half,
            // giving 4x2.
            Assert.Equal(new Size(4, 2), CompoundImageItem.Resize(Canvas(8, 4, Color.White), 4, 4).Size);
            // The reflection adds half the height underneath, so 40 tall becomes 60.
            Assert.Equal(new Size(40, 60), CompoundImageItem.DrawReflection(square, Color.White, 128).Size);
        }

        /// <summary>
        /// Text is read as a signed ARGB integer, as six hex digits with full alpha, or as a colour
        /// name. Blank text falls back to the given default 1,2,3.
        /// </summary>
        [Theory]
        [InlineData("-16776961", 255, 0, 0, 255)]
        [InlineData("FF8000", 255, 255, 128, 0)]
        [InlineData("Red", 255, 255, 0, 0)]
        [InlineData(" ", 255, 1, 2, 3)]
        public void ExtendedGraphics_ParseColor_ReadsArgbHexOrNames(string text, int a, int r, int g, int b)
        {
            Assert.Equal(Color.FromArgb(a, r, g, b).ToArgb(), ExtendedGraphics.ParseColor(text, Color.FromArgb(1, 2, 3)).ToArgb());
        }

        [Fact]
        public void ExtendedGraphics_RoundedRectangleLeavesTheCornersAndShadesColours()
        {
            using (var bmp = new Bitmap(40, 20))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // With a corner radius of 6 the top-left pixel stays unpainted (alpha 0), while
                // the centre is fully opaque.
                ExtendedGraphics.FillRoundRectangle(g, Brushes.Black, new Rectangle(0, 0, 40, 20), 6);
                Assert.Equal((0, 255), (bmp.GetPixel(0, 0).A, bmp.GetPixel(20, 10).A));
            }
            // CalcDarkerColorPart(200, 100) gives 121 and CalcLighterColorPart(200, 100) gives
            // 221. Darkening black by 50 keeps its red channel at 0.
            Assert.Equal(Color.FromArgb(121, 221, 0), Color.FromArgb(ExtendedGraphics.CalcDarkerColorPart(200, 100),
                ExtendedGraphics.CalcLighterColorPart(200, 100), ExtendedGraphics.DarkerColor(Color.Black, 50).R));
            // Hex conversion round-trips six upper-case RGB digits with no alpha part.
            Assert.Equal("00FF80", ExtendedGraphics.GetHexFromColor(ExtendedGraphics.GetColorFromHex("00FF80")));
        }
    }
}
