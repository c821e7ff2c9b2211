/*
 * Models a 5×5×5 grid of RGB LEDs as five CubeImageLevel objects of 25 LEDs each, and keeps WPF
 * preview bitmaps in step with their colors. Every CubeImage method that changes colors or moves
 * LEDs ends by calling PixelsAsBitmapImage. That call rebuilds one 5×5 bitmap per level plus six
 * face views from the current Levels, so bound controls see the new state. GetImageBytes and
 * SetImageBytes translate between the levels and a flat 375-byte RGB buffer ordered by LED column,
 * then level, then reversed row; SetImageColors does the same for a 125-entry color list. The move
 * and rotate methods either reorder LED objects inside each level or copy states into five fresh
 * levels and swap them in. ColorToSolidBrushConverter turns an LED color into a brush for one-way
 * bindings.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

namespace RGBC555
{
    #region CubeImage class

    /// <summary>
    /// Holds the five levels in Levels, index 0 to 4, together with their preview bitmaps.
    /// Constructors and every mutating method leave LevelImages and NetworkImage matching the LED
    /// states. Only Levels lacks XmlIgnore among the four wrappers, so XmlSerializer output carries
    /// the LED data but not Index or the bitmaps.
    /// </summary>
    public class CubeImage : DependencyObject
    {
        //----------------Dependency properties---------------------------------------------------                    
        public static readonly DependencyProperty LevelsProperty =
            DependencyProperty.Register("Levels", typeof(CubeImageLevel[]), typeof(CubeImage),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Registered under the name "LayerImages", which differs from its wrapper property
        /// LevelImages; the wrapper reaches it through this field, not through the name.
        /// </summary>
        public static readonly DependencyProperty LayerImagesProperty =
            DependencyProperty.Register("LayerImages", typeof(ObservableCollection<BitmapSource>),
            typeof(CubeImage), new UIPropertyMetadata(null));

        /// <summary>
        /// Holds the six face bitmaps built at the end of PixelsAsBitmapImage, in the fixed order
        /// front, left, bottom, right, top, back.
        /// </summary>
        public static readonly DependencyProperty NetworkImageProperty =
            DependencyProperty.Register("NetworkImage", typeof(ObservableCollection<BitmapSource>),
            typeof(CubeImage), new UIPropertyMetadata(null));

        /// <summary>
        /// Defaults to 0 for a new image; the copy constructor carries the source value across.
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(CubeImage),
            new UIPropertyMetadata(0));

        //plain public variables
        public const int Size = 5 * 5 * 5 * 3;    //number of leds * 3 bytes

        //constructor
        public CubeImage()
        {
            // Five levels are required, because MoveUp, MoveDown and the face-building code
            // address Levels[0] through Levels[4] directly. Each new level starts with 25 black
            // LEDs.
            Levels = new CubeImageLevel[5];
            for (int i = 0; i < Levels.Length; i++)
                Levels[i] = new CubeImageLevel();

            // Both collections must exist before PixelsAsBitmapImage runs, since it fills them
            // with Add on first use.
            LevelImages = new ObservableCollection<BitmapSource>();
            NetworkImage = new ObservableCollection<BitmapSource>();
            PixelsAsBitmapImage();
        }
        //another Contructor accepting Parameter
        public CubeImage(CubeImage source)
        {
            Index = source.Index; //used to keep track of animation index number, when copying frames

            // Deep copy: each level is rebuilt by CubeImageLevel's copy constructor, which makes
            // new RGBLed objects with the same State, so changing the copy's LEDs leaves the
            // source untouched.
            Levels = new CubeImageLevel[source.Levels.Length];

            // memberwise copy of object.. Leds need to be copied too
            for (int i = 0; i < source.Levels.Length; i++)
            {
                Levels[i] = new CubeImageLevel(source.Levels[i]);
            }
            // Fresh collections rather than the source's, so replacing a bitmap in one image never
            // shows up in the other.
            LevelImages = new ObservableCollection<BitmapSource>();
            NetworkImage = new ObservableCollection<BitmapSource>();

            PixelsAsBitmapImage();
        }
        //-------------------methods-----------------------------------
        //Dependency Property methods
        public CubeImageLevel[] Levels
        {
            // Replacing the whole array, as the full rotations do, goes through SetValue and
            // raises a property change. Replacing elements inside it, as MoveUp and MoveDown do,
            // raises none and relies on PixelsAsBitmapImage for the refresh.
            get { return (CubeImageLevel[])GetValue(LevelsProperty); }
            set { SetValue(LevelsProperty, value); }
        }
        /// <summary>
        /// XmlIgnore keeps the bitmaps out of XmlSerializer output; they are rebuilt from Levels
        /// whenever PixelsAsBitmapImage runs.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<BitmapSource> LevelImages
        {
            get { return (ObservableCollection<BitmapSource>)GetValue(LayerImagesProperty); }
            set { SetValue(LayerImagesProperty, value); }
        }
        [XmlIgnore]
        public ObservableCollection<BitmapSource> NetworkImage
        {
            get { return (ObservableCollection<BitmapSource>)GetValue(NetworkImageProperty); }
            set { SetValue(NetworkImageProperty, value); }
        }
        /// <summary>
        /// Not serialized, so an image read back by XmlSerializer keeps the default 0 unless it is
        /// set afterwards.
        /// </summary>
        [XmlIgnore]
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }
        #region Converting the BitmapSource to both Pixel array and Byte array
        //converting the pixels into a bitmap-image; use this to update the GUI controls
        public void PixelsAsBitmapImage()
        {
            //CubeImageLevel
            for (int i = 0; i < Levels.Length; i++) //for each CubeImageLevel in CubeImage
            {
                // Runs once per level, i = 0 to 4. Each pass builds a 5×5 Bgr32 buffer from that
                // level's LEDs and wraps it with BitmapSource.Create at 96 DPI. It appends the
                // bitmap to LevelImages on the first call and replaces LevelImages[i] on later
                // calls, so index i of LevelImages shows Levels[i].
                PixelFormat pf = PixelFormats.Bgr32;
                int width = 5;
                int height = 5;
                // Bgr32 uses 32 bits per pixel, so a 5-pixel row needs (5 * 32 + 7) / 8 = 20
                // bytes.
                int rawStride = (width * pf.BitsPerPixel + 7) / 8;
                // The buffer is 20 * 5 = 100 bytes, four per LED.
                byte[] rawImage = new byte[rawStride * height];
                for (int row = 0; row < 5; row++)   //I use nested loops approach, because I am not sure how exactly LED order is
                {                                   // as supplied by the Bitmap image; nested loops are easier to understand
                    for (int col = 0; col < 5; col++)
                    {
                        // LEDs are numbered row by row. Example: LED 7 is row 1, column 2, and its
                        // bytes start at offset 7 * 4 = 28.
                        int pixelIndex = row * 5 + col; //Compute LED number   
                        int index = pixelIndex * 4;     //we need 4 times more pixels to accomodate "Reserved value"   

                        // Bytes go in as B, G, R, A because Bgr32 stores blue first; the fourth
                        // byte is not shown by this format.
                        rawImage[index + 0] = Levels[i].Leds[pixelIndex].State.B;
                        rawImage[index + 1] = Levels[i].Leds[pixelIndex].State.G;
                        rawImage[index + 2] = Levels[i].Leds[pixelIndex].State.R;
                        rawImage[index + 3] = Levels[i].Leds[pixelIndex].State.A;

                    }
                }
                //create the bitmap image
                BitmapSource bitmap = BitmapSource.Create(width, height, 96, 96, pf, null, rawImage, rawStride);

                //Update if already exists; create if none
                if (LevelImages.Count <= i) LevelImages.Add(bitmap);
                else LevelImages[i] = bitmap;
            }
            //Network image
            PixelFormat pf2 = PixelFormats.Bgr32;
            // The rest of the method builds six 5×5 face views from each level's LEDs. Front and
            // top are whole levels. Left, bottom, right and back are each assembled one image row
            // per level, from a single column or row of that level.
            int width2 = 5;
            int height2 = 5;
            int rawStride2 = (width2 * pf2.BitsPerPixel + 7) / 8;
            // All six buffers use the same 100-byte layout, and every pixel of each one is written
            // by the loops below.
            byte[] networkImageFront = new byte[rawStride2 * height2];
            byte[] networkImageLeft = new byte[rawStride2 * height2];
            byte[] networkImageBottom = new byte[rawStride2 * height2];
            byte[] networkImageRight = new byte[rawStride2 * height2];
            byte[] networkImageTop = new byte[rawStride2 * height2];
            byte[] networkImageBack = new byte[rawStride2 * height2];

            //create the composite image of all layers
            //first the Visible layer
            for (int row = 0; row < 5; row++)   //from the top of the cube image
            {                                   // as supplied by the Bitmap image; nested loops are easier to understand
                for (int col = 0; col < 5; col++)
                {
                    int pixelIndex = row * 5 + col; //Compute LED number   
                    int index = pixelIndex * 4;     //we need 4 times more pixels to accomodate "Reserved value"   


                    networkImageFront[index + 0] = Levels[4].Leds[pixelIndex].State.B;
                    networkImageFront[index + 1] = Levels[4].Leds[pixelIndex].State.G;
                    networkImageFront[index + 2] = Levels[4].Leds[pixelIndex].State.R;
                    networkImageFront[index + 3] = Levels[4].Leds[pixelIndex].State.A;

                }
            }
            // The left column of Levels[4] (LEDs 0, 5, 10, 15, 20) becomes image row 0. The later
            // left loops put Levels[3], [2], [1] and [0] into rows 1 to 4 by adding width2 times
            // the row number to the pixel. Example: LED 15 goes to pixel 3, byte 12.
            for (int row = 0; row < 5; row++)   
            {                                
                int pixelIndex = row * 5;
                int index = row * 4;   
                
                networkImageLeft[index + 0] = Levels[4].Leds[pixelIndex].State.B;
                networkImageLeft[index + 1] = Levels[4].Leds[pixelIndex].State.G;
                networkImageLeft[index + 2] = Levels[4].Leds[pixelIndex].State.R;
                networkImageLeft[index + 3] = Levels[4].Leds[pixelIndex].State.A;
            }
            // Bottom takes the last LED row (LEDs 20 to 24) of each level, keeping left-to-right
            // order. Levels[4] fills image row 0, down to Levels[0] in row 4.
            for (int row = 0; row < 5; row++)   
            { 

                int pixelIndex = 20 + row;
                int index = row * 4;

                networkImageBottom[index + 0] = Levels[4].Leds[pixelIndex].State.B;
                networkImageBottom[index + 1] = Levels[4].Leds[pixelIndex].State.G;
                networkImageBottom[index + 2] = Levels[4].Leds[pixelIndex].State.R;
                networkImageBottom[index + 3] = Levels[4].Leds[pixelIndex].State.A;

            }
            // Right takes the last column (LEDs 4, 9, 14, 19, 24) and writes it mirrored: LED 4 +
            // row * 5 goes to column 4 - row. So LED 4 lands at pixel 4 and LED 24 at pixel 0,
            // with lower levels filling the rows below.
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 4 + row * 5;
                int index = (4 - row) * 4;

                networkImageRight[index + 0] = Levels[4].Leds[pixelIndex].State.B;
                networkImageRight[index + 1] = Levels[4].Leds[pixelIndex].State.G;
                networkImageRight[index + 2] = Levels[4].Leds[pixelIndex].State.R;
                networkImageRight[index + 3] = Levels[4].Leds[pixelIndex].State.A;

            }
            // Same column-0 copy for Levels[3], offset by width2 = 5 pixels into image row 1.
            // Example: LED 10 goes to pixel 5 + 2 = 7, byte 28.
            for (int row = 0; row < 5; row++)   
            {                                   
                int pixelIndex = row * 5;
                int index = (width2 + row) * 4;

                networkImageLeft[index + 0] = Levels[3].Leds[pixelIndex].State.B;
                networkImageLeft[index + 1] = Levels[3].Leds[pixelIndex].State.G;
                networkImageLeft[index + 2] = Levels[3].Leds[pixelIndex].State.R;
                networkImageLeft[index + 3] = Levels[3].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)  
            {
                int pixelIndex = 20 + row;
                int index = (width2 + row) * 4;

                networkImageBottom[index + 0] = Levels[3].Leds[pixelIndex].State.B;
                networkImageBottom[index + 1] = Levels[3].Leds[pixelIndex].State.G;
                networkImageBottom[index + 2] = Levels[3].Leds[pixelIndex].State.R;
                networkImageBottom[index + 3] = Levels[3].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 4 + row * 5;
                int index = (width2 + 4 - row) * 4;

                networkImageRight[index + 0] = Levels[3].Leds[pixelIndex].State.B;
                networkImageRight[index + 1] = Levels[3].Leds[pixelIndex].State.G;
                networkImageRight[index + 2] = Levels[3].Leds[pixelIndex].State.R;
                networkImageRight[index + 3] = Levels[3].Leds[pixelIndex].State.A;

            }


            for (int row = 0; row < 5; row++)   
            {                                   
                int pixelIndex = row * 5;
                int index = (2 * width2 + row) * 4;

                networkImageLeft[index + 0] = Levels[2].Leds[pixelIndex].State.B;
                networkImageLeft[index + 1] = Levels[2].Leds[pixelIndex].State.G;
                networkImageLeft[index + 2] = Levels[2].Leds[pixelIndex].State.R;
                networkImageLeft[index + 3] = Levels[2].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 20 + row;
                int index = (2 * width2 + row) * 4;

                networkImageBottom[index + 0] = Levels[2].Leds[pixelIndex].State.B;
                networkImageBottom[index + 1] = Levels[2].Leds[pixelIndex].State.G;
                networkImageBottom[index + 2] = Levels[2].Leds[pixelIndex].State.R;
                networkImageBottom[index + 3] = Levels[2].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 4 + row * 5;
                int index = (2 * width2 + 4 - row) * 4;

                networkImageRight[index + 0] = Levels[2].Leds[pixelIndex].State.B;
                networkImageRight[index + 1] = Levels[2].Leds[pixelIndex].State.G;
                networkImageRight[index + 2] = Levels[2].Leds[pixelIndex].State.R;
                networkImageRight[index + 3] = Levels[2].Leds[pixelIndex].State.A;

            }



            for (int row = 0; row < 5; row++)   
            {                                   
                int pixelIndex = row * 5;
                int index = (3 * width2 + row) * 4;

                networkImageLeft[index + 0] = Levels[1].Leds[pixelIndex].State.B;
                networkImageLeft[index + 1] = Levels[1].Leds[pixelIndex].State.G;
                networkImageLeft[index + 2] = Levels[1].Leds[pixelIndex].State.R;
                networkImageLeft[index + 3] = Levels[1].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 20 + row;
                int index = (3 * width2 + row) * 4;


                networkImageBottom[index + 0] = Levels[1].Leds[pixelIndex].State.B;
                networkImageBottom[index + 1] = Levels[1].Leds[pixelIndex].State.G;
                networkImageBottom[index + 2] = Levels[1].Leds[pixelIndex].State.R;
                networkImageBottom[index + 3] = Levels[1].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 4 + row * 5;
                int index = (3 * width2 + 4 - row) * 4;

                networkImageRight[index + 0] = Levels[1].Leds[pixelIndex].State.B;
                networkImageRight[index + 1] = Levels[1].Leds[pixelIndex].State.G;
                networkImageRight[index + 2] = Levels[1].Leds[pixelIndex].State.R;
                networkImageRight[index + 3] = Levels[1].Leds[pixelIndex].State.A;

            }



            for (int row = 0; row < 5; row++)   
            {                                   
                int pixelIndex = row * 5;
                int index = (4 * width2 + row) * 4;

                networkImageLeft[index + 0] = Levels[0].Leds[pixelIndex].State.B;
                networkImageLeft[index + 1] = Levels[0].Leds[pixelIndex].State.G;
                networkImageLeft[index + 2] = Levels[0].Leds[pixelIndex].State.R;
                networkImageLeft[index + 3] = Levels[0].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 20 + row;
                int index = (4 * width2 + row) * 4;

                networkImageBottom[index + 0] = Levels[0].Leds[pixelIndex].State.B;
                networkImageBottom[index + 1] = Levels[0].Leds[pixelIndex].State.G;
                networkImageBottom[index + 2] = Levels[0].Leds[pixelIndex].State.R;
                networkImageBottom[index + 3] = Levels[0].Leds[pixelIndex].State.A;
            }
            for (int row = 0; row < 5; row++)   
            {
                int pixelIndex = 4 + row * 5;
                int index = (4 * width2 + 4 - row) * 4;

                networkImageRight[index + 0] = Levels[0].Leds[pixelIndex].State.B;
                networkImageRight[index + 1] = Levels[0].Leds[pixelIndex].State.G;
                networkImageRight[index + 2] = Levels[0].Leds[pixelIndex].State.R;
                networkImageRight[index + 3] = Levels[0].Leds[pixelIndex].State.A;

            }
            // Top is the whole of Levels[0] flipped vertically: LED row r goes to image row 4 - r.
            // Example: LED 7 (row 1, column 2) lands at pixel 3 * 5 + 2 = 17, byte 68.
            for (int row = 0; row < 5; row++)   
            {                                   
                for (int col = 0; col < 5; col++)
                {
                    int pixelIndex = row * 5 + col; //Compute LED number   
                    int index = ((4 - row) * width2 + col) * 4;
       
                    networkImageTop[index + 0] = Levels[0].Leds[pixelIndex].State.B;
                    networkImageTop[index + 1] = Levels[0].Leds[pixelIndex].State.G;
                    networkImageTop[index + 2] = Levels[0].Leds[pixelIndex].State.R;
                    networkImageTop[index + 3] = Levels[0].Leds[pixelIndex].State.A;



                }
            }
            // Back takes the first LED row (LEDs 0 to 4) of each level. Unlike left, bottom and
            // right, it stacks Levels[0] in image row 0 through Levels[4] in row 4.
            for (int row = 0; row < 5; row++)
            {
                int index = row * 4;

                networkImageBack[index + 0] = Levels[0].Leds[row].State.B;
                networkImageBack[index + 1] = Levels[0].Leds[row].State.G;
                networkImageBack[index + 2] = Levels[0].Leds[row].State.R;
                networkImageBack[index + 3] = Levels[0].Leds[row].State.A;

            }
            for (int row = 0; row < 5; row++)
            {
                int index = (width2 + row) * 4;

                networkImageBack[index + 0] = Levels[1].Leds[row].State.B;
                networkImageBack[index + 1] = Levels[1].Leds[row].State.G;
                networkImageBack[index + 2] = Levels[1].Leds[row].State.R;
                networkImageBack[index + 3] = Levels[1].Leds[row].State.A;

            }
            for (int row = 0; row < 5; row++)
            {
                int index = (2 * width2 + row) * 4;

                networkImageBack[index + 0] = Levels[2].Leds[row].State.B;
                networkImageBack[index + 1] = Levels[2].Leds[row].State.G;
                networkImageBack[index + 2] = Levels[2].Leds[row].State.R;
                networkImageBack[index + 3] = Levels[2].Leds[row].State.A;

            }
            for (int row = 0; row < 5; row++)
            {
                int index = (3 * width2 + row) * 4;

                networkImageBack[index + 0] = Levels[3].Leds[row].State.B;
                networkImageBack[index + 1] = Levels[3].Leds[row].State.G;
                networkImageBack[index + 2] = Levels[3].Leds[row].State.R;
                networkImageBack[index + 3] = Levels[3].Leds[row].State.A;

            }
            for (int row = 0; row < 5; row++)
            {
                int index = (4 * width2 + row) * 4;

                networkImageBack[index + 0] = Levels[4].Leds[row].State.B;
                networkImageBack[index + 1] = Levels[4].Leds[row].State.G;
                networkImageBack[index + 2] = Levels[4].Leds[row].State.R;
                networkImageBack[index + 3] = Levels[4].Leds[row].State.A;

            }

            //create the bitmap image
            BitmapSource networkBitmapFront = BitmapSource.Create(width2, height2, 96, 96, pf2, null, networkImageFront, rawStride2);
            // Every face shares the 5×5 size, 20-byte stride, Bgr32 format and 96 DPI of the level
            // bitmaps.
            BitmapSource networkBitmapLeft = BitmapSource.Create(width2, height2, 96, 96, pf2, null, networkImageLeft, rawStride2);
            BitmapSource networkBitmapBottom = BitmapSource.Create(width2, height2, 96, 96, pf2, null, networkImageBottom, rawStride2);
            BitmapSource networkBitmapRight = BitmapSource.Create(width2, height2, 96, 96, pf2, null, networkImageRight, rawStride2);
            BitmapSource networkBitmapTop = BitmapSource.Create(width2, height2, 96, 96, pf2, null, networkImageTop, rawStride2);
            BitmapSource networkBitmapBack = BitmapSource.Create(width2, height2, 96, 96, pf2, null, networkImageBack, rawStride2);
            //Update if already exists; create if none
            if (NetworkImage.Count < 6)
            {
                // Taken while the collection holds fewer than six items, as on the call from a
                // constructor; it appends front, left, bottom, right, top, back in that order.
                NetworkImage.Add(networkBitmapFront);
                NetworkImage.Add(networkBitmapLeft);
                NetworkImage.Add(networkBitmapBottom);
                NetworkImage.Add(networkBitmapRight);
                NetworkImage.Add(networkBitmapTop);
                NetworkImage.Add(networkBitmapBack);
            }
            else
            {
                // Later calls replace in place, so each of NetworkImage[0] to [5] keeps the same
                // face. ObservableCollection raises a replace notification for each assignment.
                NetworkImage[0] = networkBitmapFront;
                NetworkImage[1] = networkBitmapLeft;
                NetworkImage[2] = networkBitmapBottom;
                NetworkImage[3] = networkBitmapRight;
                NetworkImage[4] = networkBitmapTop;
                NetworkImage[5] = networkBitmapBack;
            }

        }
        /// <summary>
        /// Gives each LED a color from a generator seeded with randomSeed, so on the same runtime a
        /// seed reproduces the same colors. LEDs are visited level 0 to 4, LED 0 to 24. Each
        /// channel comes from Next(255), a value from 0 to 254. C# evaluates the arguments left to
        /// right, so red is drawn before green and blue. FromRgb sets alpha to 255.
        /// </summary>
        public void RandomizeColors(int randomSeed)
        {

            Random r = new Random(randomSeed);
            foreach (CubeImageLevel tempLevel in Levels)
                foreach (RGBLed led in tempLevel.Leds)
                    led.State = Color.FromRgb((byte)r.Next(255), (byte)r.Next(255), (byte)r.Next(255));

            PixelsAsBitmapImage();
        }
        //retrieving array of bytes from the cube image
        public byte[] GetImageBytes()
        {
            // The buffer holds 375 bytes, three per LED in R, G, B order. Every byte is written,
            // because the 125 combinations of column, level and reversed row map to distinct
            // offsets from 0 to 372.
            byte[] imageBytes = new byte[CubeImage.Size];

            for (int i = 0; i < Levels.Length; i++) //layer 0 => i
            {
                for (int j = 0; j < Levels[i].Leds.Length; j++) //led 0 => j
                {

                    //recalculating LED position starting from Hardware supplied -> Byte Array
                    int x = j % 5;  //0,1,2,3,4
                    // y counts rows from the bottom: LEDs 0 to 4 get y = 4 and LEDs 20 to 24 get y
                    // = 0.
                    int y = 4 - j / 5;  //4,3,2,1,0
                    // The offset is 75 per column, 15 per level and 3 per reversed row. Example:
                    // level 2, LED 7 gives x = 2, y = 3 and z = 150 + 30 + 9 = 189, so its bytes
                    // are 189 to 191. The largest z is 300 + 60 + 12 = 372.
                    int z = x * 75 + i * 15 + y * 3;
                    // Only R, G and B are stored; alpha does not reach the buffer.
                    imageBytes[z + 0] = Levels[i].Leds[j].State.R;
                    imageBytes[z + 1] = Levels[i].Leds[j].State.G;
                    imageBytes[z + 2] = Levels[i].Leds[j].State.B;
                }
            }

            return imageBytes;
        }
        //converting acquired Bytes to Image Pixels
        public void SetImageBytes(List<byte> dataFromFlashPages)
        {
            // Reverse of GetImageBytes: it reads the same offsets, so passing a buffer from
            // GetImageBytes restores each LED's R, G and B. The list needs at least 375 entries,
            // since offsets reach 374. A shorter list makes the indexer throw partway through,
            // with earlier LEDs already changed. Entries past 374 are ignored.
            for (int layer = 0; layer < Levels.Length; layer++)
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++)
                {
                    //recalculating LED position starting from Hardware supplied -> Byte Array
                    int x = led % 5;  //0,1,2,3,4
                    int y = 4 - led / 5;  //4,3,2,1,0
                    int z = x * 75 + layer * 15 + y * 3;

                    // FromRgb sets alpha to 255, whatever the LED held before.
                    Levels[layer].Leds[led].State = Color.FromRgb(dataFromFlashPages[z + 0], dataFromFlashPages[z + 1], dataFromFlashPages[z + 2]);
                }
            }
            PixelsAsBitmapImage();
        }
        /// <summary>
        /// Uses the same column, level and reversed-row order as the byte buffer, but one Color per
        /// LED. The step is 25 per column, 5 per level and 1 per row, so the list needs 125
        /// entries. Example: level 2, LED 7 reads colorList[2*25 + 2*5 + 3] = colorList[63]. The
        /// Color is stored as given, alpha included.
        /// </summary>
        public void SetImageColors(List<Color> colorList)
        {
            for (int layer = 0; layer < Levels.Length; layer++)
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++)
                {
                    //recalculating LED position starting from Image Order (pixel 0 is first pixel 25 last)                    
                    int x = led % 5;        //0,1,2,3,4
                    int y = 4 - led / 5;    //4,3,2,1,0
                    int z = x * 25 + layer * 5 + y;

                    Levels[layer].Leds[led].State = colorList[z];
                }
            }
            PixelsAsBitmapImage();
        }
        #endregion
        //animation 
        #region Move & Shift  (A.K.A.: => Shift Left) 

        public void MoveUp()    //user description: all layers are shifted up, with a new empty layer introduced on the bottom
        {
            //shift the each layer, except the top layer, by one layer; introduce new layer on the bottom
            Levels[4] = Levels[3];
            // Copying from the top down means each slot is read before it is overwritten.
            // Afterwards Levels holds new, old 0, old 1, old 2, old 3, and the old top level is
            // dropped. The array is changed in place, so no Levels property change is raised.
            Levels[3] = Levels[2];
            Levels[2] = Levels[1];
            Levels[1] = Levels[0];
            // A new level object, not a shared one, so no two slots end up pointing at the same
            // level.
            Levels[0] = new CubeImageLevel();
            PixelsAsBitmapImage();
        }
        public void MoveDown()  //user description: all layers are shifted down, with a new empty layer introduced on the top
        {
            // Copying from the bottom up gives old 1, old 2, old 3, old 4, new, and the old level
            // 0 is dropped.
            Levels[0] = Levels[1];
            Levels[1] = Levels[2];
            Levels[2] = Levels[3];
            Levels[3] = Levels[4];
            Levels[4] = new CubeImageLevel();
            PixelsAsBitmapImage();
        }
        /// <summary>
        /// Works per level on whole RGBLed objects: each LED moves to index i - 1 in its row, the
        /// column-0 LED is dropped, and a new black LED fills column 4. Example for row 2: LEDs 11
        /// to 14 move to 10 to 13, LED 10 is discarded, and index 14 gets the black LED. Moved
        /// objects are reused, not copied.
        /// </summary>
        public void MoveLeft()  //user description: all layers squares are shifted left, with black shading on the right
        {
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[25];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = i / 5;

                    if (x == 0)  //left border of the level
                        newLevel[y * 5 + 4] = new RGBLed(Colors.Black);
                    else
                    {
                        // The border case is handled first, so x - 1 is 0 to 3, the modulo never
                        // wraps, and the result equals i - 1.
                        int newIndex = (x - 1) % 5 + y * 5;
                        newLevel[newIndex] = level.Leds[i];
                    }
                }

                // The new array goes in through the level's SetValue. All 25 slots are filled: 20
                // by moved LEDs and 5 by new black ones.
                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }
        /// <summary>
        /// Each LED moves to index i + 1, column 4 drops out, and column 0 gets a new black LED.
        /// Row 0 becomes black, old 0, old 1, old 2, old 3.
        /// </summary>
        public void MoveRight() //user description: all layers squares are shifted right, with black shading on the left
        {
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[25];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = i / 5;

                    if (x == 4)  //right border of the level
                        newLevel[y * 5] = new RGBLed(Colors.Black);
                    else
                    {
                        int newIndex = (x + 1) % 5 + y * 5;
                        newLevel[newIndex] = level.Leds[i];
                    }
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }
        /// <summary>
        /// Shifts whole LED rows toward higher indexes: row y moves to row y + 1 (index i + 5). The
        /// last row (LEDs 20 to 24) is dropped and row 0 gets five new black LEDs.
        /// </summary>
        public void MoveForward()   //user description: all layers squares are shifted forward, with black shading at the back
        {
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[25];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = i / 5;

                    if (y == 4)  //border of the level
                        newLevel[x] = new RGBLed(Colors.Black);
                    else
                    {
                        // x keeps the column; with y limited to 0 to 3 in this branch, (y + 1) % 5
                        // never wraps.
                        int newIndex = x + ((y + 1) % 5) * 5;
                        newLevel[newIndex] = level.Leds[i];
                    }
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
         }
        /// <summary>
        /// Row y moves to y - 1 (index i - 5), row 0 is dropped, and row 4 (LEDs 20 to 24) gets new
        /// black LEDs.
        /// </summary>
        public void MoveBackward()  //user description: all layers squares are shifted backward, with black shading in the front
        {
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[25];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = i / 5;

                    if (y == 0)  //border of the level
                        newLevel[x + 20] = new RGBLed(Colors.Black);
                    else
                    {
                        // (y + 4) % 5 equals y - 1 for y from 1 to 4, which avoids a negative
                        // value.
                        int newIndex = x + ((y + 4) % 5) * 5;
                        newLevel[newIndex] = level.Leds[i];
                    }
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }
        #endregion
        #region Rotate

        #region Rotate around axis
        //---------------------Rotate X
        public void RotateXClockwise()
        {

            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            // Copies only State into five fresh levels, so no target is read after it is written,
            // and the old LED objects go away when Levels is replaced. The column x stays, and
            // level L, row r goes to level 4 - r, row L. The mapping is one to one over all 125
            // positions, so every LED of tempIm receives exactly one color.
            for (int layer = 0; layer < Levels.Length; layer++) //layer 0 => i
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0 => j
                {

                    //recalculating LED position starting from Hardware supplied -> Byte Array
                    int x = led % 5;  //0,1,2,3,4
                    int y = 4 - led / 5;  //4,3,2,1,0
                    //recalculating for clockwise x rotation
                    int newLayer = layer * 5 + x;
                    // newLed picks the target level and newLayer the LED inside it. Example: level
                    // 0, LED 7 (row 1, column 2) has y = 3 and lands in tempIm[3].Leds[2].
                    int newLed = y;
                    tempIm[newLed].Leds[newLayer].State = Levels[layer].Leds[led].State;
                }
            }
            // Swapping in the array replaces all five level objects, so references held to the old
            // levels no longer reflect the image.
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();

        }
        /// <summary>
        /// Reverses RotateXClockwise: level L, row r goes to level r, row 4 - L, with the column
        /// kept, so running one after the other restores every color. Example: level 0, LED 7 lands
        /// in tempIm[1].Leds[22], and the clockwise turn sends that LED back to level 0, LED 7.
        /// </summary>
        public void RotateXCounterClockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            for (int layer = 0; layer < Levels.Length; layer++) //layer 0 => i
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0 => j
                {

                    //recalculating LED position starting from Hardware supplied -> Byte Array
                    int x = led % 5;  //0,1,2,3,4
                    int y = 4 - led / 5;  //4,3,2,1,0
                    //recalculating for counter-clockwise x rotation
                    int newLayer = (4 - layer) * 5 + x;
                    int newLed = 4 - y;
                    tempIm[newLed].Leds[newLayer].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }
        /// <summary>
        /// Eighth-turn form of the X rotation: the point (y, layer) goes through GetNewX and
        /// GetNewY, whose results become the target level and target row, while column x stays. The
        /// two helpers together move each of the 25 positions of a 5×5 square to a distinct one, so
        /// tempIm is fully written with no collisions.
        /// </summary>
        public void RotateX45Clockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            for (int layer = 0; layer < Levels.Length; layer++) //layer 0 => i
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0 => j
                {

                    //recalculating LED position starting from Hardware supplied -> Byte Array
                    int x = led % 5;  //0,1,2,3,4
                    int y = 4 - led / 5;  //4,3,2,1,0

                    // Example: level 0, LED 22 (row 4, column 2) has y = 0. Row GetNewY(0, 0) = 2
                    // and level GetNewX(0, 0) = 0 send it to tempIm[0].Leds[12].
                    int newLayer = GetNewY(y, layer) * 5 + x;
                    int newLed = GetNewX(y, layer);
                    tempIm[newLed].Leds[newLayer].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }
        /// <summary>
        /// Feeds (layer, y) to the helpers and mirrors both results with 4 - value. The target
        /// level is 4 - GetNewY and the target row 4 - GetNewX, with the column unchanged.
        /// Mirroring a one-to-one mapping keeps it one to one, so every target is written once.
        /// </summary>
        public void RotateX45CounterClockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            for (int layer = 0; layer < Levels.Length; layer++) //layer 0 => i
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0 => j
                {

                    //recalculating LED position starting from Hardware supplied -> Byte Array
                    int x = led % 5;  //0,1,2,3,4
                    int y = 4 - led / 5;  //4,3,2,1,0        

                    int newLayer = (4 - GetNewX(layer, y)) * 5 + x;
                    int newLed = 4 - GetNewY(layer, y);
                    tempIm[newLed].Leds[newLayer].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }

        //----------------Rotate Y
        public void RotateYClockwise()
        {

            //in a way similar to shift left
            //foreach layer rotate each individual layer
            //To do this, swap the coordinates of each LED: 

            foreach (CubeImageLevel level in Levels)
            {
                // Turns each level within itself by reordering its LED objects: row r, column c
                // moves to row c, column 4 - r. Example: LED 1 (row 0, column 1) has y = 4 and
                // goes to index 1 * 5 + 4 = 9. Each index is hit once, so newLevel has no empty
                // slots.
                RGBLed[] newLevel = new RGBLed[level.Leds.Length];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = 4 - i / 5;
                    int newIndex = x * 5 + y; //swap x and y
                    newLevel[newIndex] = level.Leds[i];
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }
        public void RotateYCounterClockwise()
        {
            // first: rotate each individual layer
            //To do this, swap the coordinates of each LED: 
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[level.Leds.Length];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = 4 - i / 5;
                    // Reverses RotateYClockwise: row r, column c goes to row 4 - c, column r.
                    // Example: LED 1 goes to index (4 - 1) * 5 + 0 = 15.
                    int newIndex = (4 - x) * 5 + 4 - y; //swap x and y
                    newLevel[newIndex] = level.Leds[i];
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }
        public void RotateY45Clockwise()
        {
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[level.Leds.Length];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = 4 - i / 5;
                    // The point (y, x), with y counted from the bottom row, is mapped to row
                    // GetNewY and column GetNewX. Example: LED 0 is the point (4, 0) and goes to
                    // row GetNewY(4, 0) = 0, column GetNewX(4, 0) = 2, index 2. The helpers'
                    // mapping is one to one, so every slot gets an LED object.
                    int newIndex = GetNewY(y, x) * 5 + GetNewX(y, x);
                    newLevel[newIndex] = level.Leds[i];
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }
        public void RotateY45CounterClockwise()
        {
            // first: rotate each individual layer
            //To do this, swap the coordinates of each LED: 
            foreach (CubeImageLevel level in Levels)
            {
                RGBLed[] newLevel = new RGBLed[level.Leds.Length];
                for (int i = 0; i < level.Leds.Length; i++)
                {
                    int x = i % 5;
                    int y = 4 - i / 5;
                    // Feeds (x, y) to the helpers; the new row is 4 - GetNewX and the new column 4
                    // - GetNewY. Example: LED 0 has x = 0, y = 4, giving GetNewX = 2 and GetNewY =
                    // 4, so it goes to index 2 * 5 + 0 = 10.
                    int newIndex = (4 - GetNewX(x, y)) * 5 + 4 - GetNewY(x, y); //swap x and y
                    newLevel[newIndex] = level.Leds[i];
                }

                level.Leds = newLevel;
            }
            PixelsAsBitmapImage();
        }

        //-------------------Rotate Z
        public void RotateZClockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            // Keeps each LED's row and swaps level with column: level L, row r, column c goes to
            // level 4 - c, row r, column L. Here newY holds the source column, newX the target LED
            // index, and newLed the target level.
            for (int layer = 0; layer < Levels.Length; layer++) //for each layer
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0....24
                {
                    int newY = led % 5;
                    // led - newY is row * 5, so adding layer picks column L in the same row.
                    // Example: level 1, LED 7 (row 1, column 2) gives newX = 5 + 1 = 6 and level 4
                    // - 2 = 2, so tempIm[2].Leds[6].
                    int newX = (led - newY) + layer;
                    int newLed = 4 - newY;
                    tempIm[newLed].Leds[newX].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }
        public void RotateZCounterClockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            for (int layer = 0; layer < Levels.Length; layer++) //for each layer
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0....24
                {
                    int newY = led % 5;
                    // Reverses RotateZClockwise: level L, row r, column c goes to level c, row r,
                    // column 4 - L. Example: level 1, LED 7 lands in tempIm[2].Leds[8].
                    int newX = (led - newY) + 4 - layer;
                    int newLed = newY;
                    tempIm[newLed].Leds[newX].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }
        public void RotateZ45Clockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            for (int layer = 0; layer < Levels.Length; layer++) //for each layer
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0....24
                {
                    // Here y is the source column and x is row * 5, so the row is kept. The point
                    // (column, layer) goes through the helpers: GetNewY gives the target level and
                    // GetNewX the target column.
                    int y = led % 5;
                    int x = led - y;
                    // Example: level 0, LED 2 is the point (2, 0), giving level GetNewY(2, 0) = 0
                    // and column GetNewX(2, 0) = 0, so it lands in tempIm[0].Leds[0].
                    int newY = GetNewY(y, layer);
                    int newX = x + GetNewX(y, layer);
                    int newLed = newY;
                    tempIm[newLed].Leds[newX].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }
        public void RotateZ45CounterClockwise()
        {
            //create a temporary CubeImageLevel which things will be rotated to than copied into original
            CubeImageLevel[] tempIm = new CubeImageLevel[5];
            //initialize leds for temporary CubeImageLevel
            for (int i = 0; i < tempIm.Length; i++)
                tempIm[i] = new CubeImageLevel();
            for (int layer = 0; layer < Levels.Length; layer++) //for each layer
            {
                for (int led = 0; led < Levels[layer].Leds.Length; led++) //led 0....24
                {
                    int y = led % 5;
                    int x = led - y;
                    // Swaps the argument order to (layer, column) and the roles of the results:
                    // GetNewX gives the target level and GetNewY the target column. Example: level
                    // 0, LED 2 goes to level GetNewX(0, 2) = 0 and column GetNewY(0, 2) = 4, that
                    // is tempIm[0].Leds[4].
                    int newY = GetNewX(layer, y);
                    int newX = x + GetNewY(layer, y);
                    int newLed = newY;
                    tempIm[newLed].Leds[newX].State = Levels[layer].Leds[led].State;
                }
            }
            Levels = tempIm; //copy temporary CubeImageLevel's content into original image
            PixelsAsBitmapImage();
        }
        // These two methods get used by the 45 degree rotate function 
        private static int GetNewX(int x, int y)
        {
            // With GetNewY this turns point (x, y) of a 5×5 square by one eighth. Corners go to
            // edge midpoints: (0, 0) to (0, 2), (0, 4) to (2, 4), (4, 4) to (4, 2), (4, 0) to (2,
            // 0). The inner ring of eight moves one place and (2, 2) stays. This method gives the
            // new x from a table chosen by y.
            switch (y)
            {
                // Row y = 0: x = 0, 1 and 2 all give 0, so this result alone repeats values; only
                // the pair with GetNewY is one to one.
                case 0:
                    if (x < 2)
                        return 0;
                    else return x - 2;
                case 1:
                    if (x < 2)
                        return x;
                    else return x - 1;
                case 2:
                    return x;
                case 3:
                    if (x == 0)
                        return 1;
                    else if (x < 3)
                        return x + 1;
                    else return x;
                case 4:
                    if (x < 2)
                        return x + 2;
                    else return 4;
                // Any y outside 0 to 4 gives 0.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Gives the new y for point (x, y) from a table chosen by x. Case by case, GetNewY(x, y)
        /// equals GetNewX(y, 4 - x). Example: GetNewY(0, 0) = GetNewX(0, 4) = 2.
        /// </summary>
        private static int GetNewY(int x, int y)
        {
            switch (x)
            {
                case 0:
                    if (y < 2)
                        return y + 2;
                    else return 4;
                case 1:
                    if (y == 0)
                        return 1;
                    else if (y < 3)
                        return y + 1;
                    else return y;
                case 2:
                    return y;
                case 3:
                    if (y < 2)
                        return y;
                    else return y - 1;
                case 4:
                    if (y < 2)
                        return 0;
                    else return y - 2;
                default:
                    return 0;
            }
        }
        #endregion

        #endregion

    }
    #endregion

    #region Class CubeImageLevel
    //Single Layer of the Image-----all 25 LEDs-------------------------
    public class CubeImageLevel : DependencyObject
    {
        //---------dependency properties--------------                    
        public static readonly DependencyProperty LedsProperty =
            DependencyProperty.Register("Leds", typeof(RGBLed[]), typeof(CubeImageLevel),
            new UIPropertyMetadata(null));

        //constructor
        public CubeImageLevel()
        {
            // Exactly 25 LEDs, black at full alpha, matching the row * 5 + column indexing that
            // CubeImage uses.
            Leds = new RGBLed[25];
            //create and initiate LEDS
            for (int i = 0; i < 25; i++)
                Leds[i] = new RGBLed(Color.FromRgb(0, 0, 0));
        }
        /// <summary>
        /// Makes new RGBLed objects holding the source's State values, so the two levels share no
        /// LED objects; the length follows the source.
        /// </summary>
        public CubeImageLevel(CubeImageLevel source)
        {
            Leds = new RGBLed[source.Leds.Length];

            // memberwise copy of object.. Leds need to be copied too
            for (int i = 0; i < source.Leds.Length; i++)
            {
                Leds[i] = new RGBLed(source.Leds[i].State);
            }
        }
        //--------methods-----------
        [XmlIgnore]
        public RGBLed[] Leds
        {
            // XmlIgnore keeps the LED objects out of XmlSerializer output; the colors are carried
            // by PixelsAsInt, a public read-write property without that attribute.
            get { return (RGBLed[])GetValue(LedsProperty); }
            set { SetValue(LedsProperty, value); }
        }
        /// <summary>
        /// Converts between LEDs and packed red-green-blue integers. The getter builds a new array
        /// on each read, so writing into the returned array changes nothing. The setter replaces
        /// Leds with new LED objects, one per value, taking its length from the value array.
        /// </summary>
        public int[] PixelsAsInt
        {
            get
            {
                int[] pixels = new int[Leds.Length];
                for (int i = 0; i < Leds.Length; i++)
                    pixels[i] = IntFromColor(Leds[i].State);

                return pixels;
            }
            set
            {
                RGBLed[] leds = new RGBLed[value.Length];
                for (int i = 0; i < value.Length; i++)
                    leds[i] = new RGBLed(IntToColor(value[i]));

                Leds = leds;
            }
        }
        private int IntFromColor(Color color)
        {
            // Alpha is dropped. Example: R = 1, G = 2, B = 3 gives 65536 + 512 + 3 = 66051.
            return color.R * 65536 + color.G * 256 + color.B;
        }
        private Color IntToColor(int rgb)
        {
            // Unpacks by repeated division. Example: 66051 gives b = 3, g = 66048 / 256 % 256 =
            // 258 % 256 = 2, and r = (258 - 2) / 256 = 1. FromRgb then sets alpha to 255.
            int b = rgb % 256;
            int g = (rgb - b) / 256 % 256;
            int r = ((rgb - b) / 256 - g) / 256;
            return Color.FromRgb((byte)r, (byte)g, (byte)b);
        }

    }
    #endregion

    #region ColorToSolidBrushConverter

    /// <summary>
    /// Binding converter from an LED Color to a SolidColorBrush.
    /// </summary>
    public class ColorToSolidBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
        {
            // A non-null value that is not a Color makes the unboxing cast throw
            // InvalidCastException; null gives a brush from the default constructor.
            if (value != null)
            {
                Color LedColor = (Color)value;
                return new SolidColorBrush(LedColor);
            }
            else
                return new SolidColorBrush();
        }
        /// <summary>
        /// Only the source-to-target direction is supported; a binding that writes back through
        /// this converter gets NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}
