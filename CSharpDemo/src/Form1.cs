/*
 * Drives the native IDCard recognition core from a Windows Forms window. One button loads the
 * library and initializes the core; the other handlers query the device, change scan settings, or
 * acquire and recognize a card, and each writes its outcome into textBoxDisplayResult.
 * m_bIsIDCardLoaded is the shared gate: most handlers return early while it is false, and
 * FormClosing frees the core and clears it. A 200 ms timer polls for a grab signal and, once the
 * core is loaded, runs acquisition, recognition against a fixed set of card IDs and image saving
 * without a click. Results are read field by field into caller-allocated char buffers.
 */
using System;
using System.Windows.Forms;

namespace CSharpDemo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Becomes true only after InitIDCard returns 0, and goes back to false at closing after
        /// FreeIDCard; the tick handler and the device buttons test it before touching the native
        /// library.
        /// </summary>
        private bool m_bIsIDCardLoaded = false;

        public Form1()
        {
            // Creates the controls before the timer starts, so a tick never runs before
            // textBoxDisplayResult exists.
            InitializeComponent();

            // This local Timer drives the polling; as a Windows Forms timer its ticks run on the
            // UI thread, so a slow native call inside a tick holds up the window.
            Timer t=new Timer();
            t.Tick += new EventHandler(AutoClassAndRecognize);
            t.Interval = 200; //200ms
            // Ticking starts at once, but each tick returns immediately until the core is loaded.
            t.Enabled = true;
        }
        /// <summary>
        /// Incremented by btnCheckDeviceOnLine_Click only on the offline path, because the online
        /// branch returns first.
        /// </summary>
        private int ncount = 0;

        /// <summary>
        /// Runs LoadLibrary, then InitIDCard, then SetSpecialAttribute, and sets the loaded flag
        /// only if the first two succeed, so a failure leaves the form in the unloaded state and
        /// the button can be pressed again.
        /// </summary>
        private void btnLoadKernal_Click(object sender, EventArgs e)
        {
            // Repeated clicks report success without initializing the core a second time.
            if(m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "核心已经加载成功";
                return;
            }

            //加载IDCard.dll
            int nRv=MyDll.LoadLibrary("IDCard");
            // LoadLibrary returns 0 when the DLL cannot be found or loaded.
            if(nRv==0)
            {
                this.textBoxDisplayResult.Text = "加载IDCard.dll失败";
                return;
            }

            //初始化识别核心

            char[] cUserID =this.textBoxUserID.Text.ToCharArray();
            // A non-zero code is shown to the user, and the flag stays false.
            nRv = MyDll.InitIDCard(cUserID, 1, null);
            if(nRv!=0)
            {
                this.textBoxDisplayResult.Text = "初始化识别核心失败\r\n";
                string s=nRv.ToString();
                this.textBoxDisplayResult.Text += "返回值：" + s;
                return;
            }

            // The return value is not examined; the flag is set regardless.
            MyDll.SetSpecialAttribute(1, 1);//触发按钮采集图片 
            m_bIsIDCardLoaded = true;
            this.textBoxDisplayResult.Text = "加载识别核心成功";
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Freeing only when loaded avoids calling into a core that was never initialized;
            // clearing the flag makes any later tick return early.
            if (m_bIsIDCardLoaded)
            {
                MyDll.FreeIDCard();
                m_bIsIDCardLoaded = false;
            }
        }

        private void btnGetSDKVersion_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            // The buffer size and the length argument must match so the native side cannot write
            // past 128 chars; new string converts the whole array.
            char[] cVersion=new char[128];
            MyDll.GetVersionInfo(cVersion, 128);
            this.textBoxDisplayResult.Text = new string(cVersion);
        }


        /// <summary>
        /// Parses the scan size, acquires an image, parses the card type, recognizes through either
        /// the business-card or the ID-card calls, and then saves both images to the startup
        /// folder. A non-numeric entry in either text box makes int.Parse throw, and nothing in
        /// this method catches it.
        /// </summary>
        private void btnScanAndRecog_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            int nScanSide = int.Parse(this.textBoxScanSize.Text);
            if (nScanSide <= 0)
            {
                this.textBoxDisplayResult.Text = "无效的扫描尺寸，请重新设置";
                return;
            }

            //采集图像
            int nRv = MyDll.AcquireImage(nScanSide);
            // Any non-zero code stops the click before recognition, and the code is shown.
            if (nRv != 0)
            {
                this.textBoxDisplayResult.Text = "返回值:";
                this.textBoxDisplayResult.Text += nRv.ToString();
                this.textBoxDisplayResult.Text += "\r\n";
                this.textBoxDisplayResult.Text += "采集图像失败";
                return;
            }



            // The card type is read only after acquisition, so an invalid type is reported after
            // an image has already been captured.
            int nCardType = int.Parse(this.textBoxCardType.Text);
            if (nCardType <= 0)
            {
                this.textBoxDisplayResult.Text = "无效的证件类型";
                return;
            }


            // Type 1010 takes the business-card calls. If RecogBusinessCard returns non-zero, no
            // fields are listed and no message is set, but control still falls through to image
            // saving.
            if (nCardType == 1010)
            {
                nRv=MyDll.RecogBusinessCard(1);
                if( nRv == 0)
                {
                    this.textBoxDisplayResult.Text = "识别成功\r\n";
                    // nLength is passed by ref, so the native side may change it; each new loop
                    // iteration then allocates both buffers at that new size.
                    int nLength = 128;
                    int nOrder = 0;
                    while(true)
                    {
                        char[] cArrBuffer = new char[nLength];
                        char[] cArrFieldName = new char[nLength];
                        nRv = MyDll.GetBusinessCardFieldName(nOrder, cArrFieldName, ref nLength);
                        // The first field whose name call returns 0 or less ends the listing.
                        if (nRv <= 0) break;

                        int nCount = MyDll.GetBusinessCardResultCount(nOrder);
                        // A field with no results still gets a "name:" line, so every field name
                        // reported appears at least once.
                        if (nCount == 0)
                        {
                            this.textBoxDisplayResult.Text += new string(cArrFieldName);
                            this.textBoxDisplayResult.Text += ":";
                            this.textBoxDisplayResult.Text += "";
                            this.textBoxDisplayResult.Text += "\r\n";
                        }

                        // Each result repeats the field name on its own line; a field with 2
                        // results yields two lines.
                        for (int nIndex = 0; nIndex < nCount; nIndex++)
                        {
                            nRv = MyDll.GetBusinessCardResult(nOrder, nIndex, cArrBuffer, ref nLength);
                            this.textBoxDisplayResult.Text += new string(cArrFieldName);
                            this.textBoxDisplayResult.Text += ":";
                            this.textBoxDisplayResult.Text += new string(cArrBuffer);
                            this.textBoxDisplayResult.Text += "\r\n";
                        }

                        nOrder++;
                    }
                }
            }

            else
            {
                int[] cSubTypeID = new int[1];
                cSubTypeID[0] = 0;
                // Limits recognition to the chosen main type with subtype 0; the array length and
                // the count argument are both 1.
                nRv = MyDll.SetIDCardID(nCardType, cSubTypeID, 1);
                nRv = MyDll.RecogIDCard();
                // A result of 0 or below is shown with its code, and the method returns before
                // saving images.
                if (nRv <= 0)
                {
                    this.textBoxDisplayResult.Text = "返回值:";
                    this.textBoxDisplayResult.Text += nRv.ToString();
                    this.textBoxDisplayResult.Text += "\r\n";
                    this.textBoxDisplayResult.Text += "识别失败";
                    return;
                }

                // Both buffers are allocated once and reused for every field, and nLength is
                // shared by ref between the value and name calls.
                int nLength = 128;
                char[] cArrBuffer = new char[nLength];
                char[] cArrFieldName = new char[nLength];
                this.textBoxDisplayResult.Text = "识别成功\r\n";
                // Field indices start at 1, not 0.
                int nIndex = 1;
                while (true)
                {
                    nRv = MyDll.GetRecogResult(nIndex, cArrBuffer, ref nLength);
                    // Only a return of 3 ends the loop; every other return prints the field and
                    // moves on.
                    if (nRv == 3) break;

                    MyDll.GetFieldName(nIndex, cArrFieldName, ref nLength);
                    this.textBoxDisplayResult.Text += new string(cArrFieldName);
                    this.textBoxDisplayResult.Text += ":";
                    this.textBoxDisplayResult.Text += new string(cArrBuffer);
                    this.textBoxDisplayResult.Text += "\r\n";
                    nIndex++;
                }
            }

            //保存图像
            string sCurrentDir = System.Windows.Forms.Application.StartupPath + @"\";
            // Fixed file names under the executable's folder, so each successful scan overwrites
            // the previous one.
            string sImageFile = sCurrentDir + "test.jpg";
            char[] cArrFileName = sImageFile.ToCharArray();
            nRv = MyDll.SaveImage(cArrFileName);
            // When the full image cannot be saved, a message box appears and the head image is not
            // attempted.
            if (nRv != 0)
            {
                MessageBox.Show("保存图像失败！");
                return;
            }

            //保存头像
            string sHeadImageFile = sCurrentDir + "test_Head.jpg";
            char[] cArrFileName2 = sHeadImageFile.ToCharArray();
            MyDll.SaveHeadImage(cArrFileName2);
        }

        private void btnCheckDeviceOnLine_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            // true is shown as online; anything else falls through to the offline text.
            bool bRv = MyDll.CheckDeviceOnline();
            if (bRv)
            {
                this.textBoxDisplayResult.Text = "设备在线";
                return;
            }
            else
            {
                this.textBoxDisplayResult.Text = "设备不在线";
            }

            ncount++;
        }

        private void btnCurrDeviceName_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            // Same 128-char buffer pattern as the version query.
            char[] cDeviceName = new char[128];
            MyDll.GetCurrentDevice(cDeviceName, 128);
            this.textBoxDisplayResult.Text = new string(cDeviceName);
        }

        private void btnSetImageProperty_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            int nLightType = int.Parse(this.textBoxLightType.Text);     
            // Only values below 1 are rejected here; every other value reaches
            // SetAcquireImageType, whose bool result decides success.
            if (nLightType < 1) //1或者3有效
            {
                this.textBoxDisplayResult.Text = "光源类型参数值不正确，请重新输入";
                return;
            }

            int nImageType = int.Parse(this.textBoxImageType.Text);      
            if (nImageType<1)  //1或者2有效
            {
                this.textBoxDisplayResult.Text = "图像类型参数值不正确，请重新输入";
                return;
            }

            // true means the native side accepted the light and image types.
            bool bRv = MyDll.SetAcquireImageType(nLightType, nImageType);
            if(bRv)
            {
                this.textBoxDisplayResult.Text = "图像类型设置成功";
                return;
            }

            this.textBoxDisplayResult.Text = "图像类型设置失败";
        }

        private void btnSetImageSize_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            // The designer labels these boxes in thousandths of an inch and fills them with 0, so
            // the default values are rejected until edited.
            int nWidth = int.Parse(this.textBoxImageWidth.Text);
            if (nWidth <= 0)
            {
                this.textBoxDisplayResult.Text = "图像宽度参数不正确，请重新输入";
                return;
            }

            // Height is parsed only after the width has passed its check.
            int nHeight = int.Parse(this.textBoxImageHeight.Text);   
            if (nHeight <= 0)
            {
                this.textBoxDisplayResult.Text = "图像高度参数不正确，请重新输入";
                return;
            }

            bool bRv=MyDll.SetUserDefinedImageSize(nWidth, nHeight);
            if(bRv )
            {
                this.textBoxDisplayResult.Text = "图像尺寸设置成功";
                return;
            }

            this.textBoxDisplayResult.Text = "图像尺寸设置失败";
        }

        private void btnSetImageResolution_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }
            int nX = int.Parse(this.textBoxHoriResolution.Text);
            // Unlike the size handler, 0 passes this check; only negative values are rejected.
            // Both boxes start at 300.
            if (nX < 0)
            {
                this.textBoxDisplayResult.Text = "图像水平分辨率参数不正确，请重新输入";
                return;
            }

            int nY = int.Parse(this.textBoxVertResolution.Text);
            if (nY < 0)
            {
                this.textBoxDisplayResult.Text = "图像垂直分辨率参数不正确，请重新输入";
                return;
            }

            bool bRv=MyDll.SetAcquireImageResolution(nX, nY);
            if(bRv)
            {
                this.textBoxDisplayResult.Text = "分辨率设置成功";
                return;
            }

            this.textBoxDisplayResult.Text = "分辨率设置失败";
        }

        private void btnGetBtnStatus_Click(object sender, EventArgs e)
        {
            if(!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            // The three checks are independent ifs; any return other than 0, 1 or 2 leaves the
            // previous text on screen.
            int nRv=MyDll.GetButtonDownType();      //返回0时无键按下，1左键按下，2右键按下
            if(nRv==0)
            {
                this.textBoxDisplayResult.Text = "无键按下";
            }

            if (nRv == 1)
            {
                this.textBoxDisplayResult.Text = "左键按下";
            }

            if (nRv == 2)
            {
                this.textBoxDisplayResult.Text = "右键按下";
            }
        }

        /// <summary>
        /// Called every 200 ms by the timer. It does nothing until the core is loaded, and acts
        /// only when GetGrabSignalType returns 1; 0, 2 and any other value pass the tick with no
        /// effect.
        /// </summary>
        private void AutoClassAndRecognize(Object sender,EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                return;
            }

            int nR = MyDll.GetGrabSignalType();
            if (nR == 1)
            {
                // Later messages in the same tick overwrite this text.
                this.textBoxDisplayResult.Text = "已进入";
                //采集图像
                int nRv = MyDll.AcquireImage(21);  //21号类型为原尺寸 
                if (nRv != 0)
                {
                    this.textBoxDisplayResult.Text = "返回值:";
                    this.textBoxDisplayResult.Text += nRv.ToString();
                    this.textBoxDisplayResult.Text += "\r\n";
                    this.textBoxDisplayResult.Text += "采集图像失败";
                    return;
                }

                // Every triggered tick registers the same list of main IDs again, each with
                // subtype 0, before recognizing.
                int[] cSubTypeID = new int[1];
                cSubTypeID[0] = 0;

                MyDll.AddIDCardID(1, cSubTypeID, 1);
                MyDll.AddIDCardID(2, cSubTypeID, 1);
                MyDll.AddIDCardID(3, cSubTypeID, 1);
                MyDll.AddIDCardID(4, cSubTypeID, 1);
                MyDll.AddIDCardID(5, cSubTypeID, 1);
                MyDll.AddIDCardID(6, cSubTypeID, 1);
                MyDll.AddIDCardID(7, cSubTypeID, 1);
                MyDll.AddIDCardID(9, cSubTypeID, 1);
                MyDll.AddIDCardID(10, cSubTypeID, 1);
                MyDll.AddIDCardID(11, cSubTypeID, 1);
                MyDll.AddIDCardID(12, cSubTypeID, 1);
                MyDll.AddIDCardID(13, cSubTypeID, 1);
                MyDll.AddIDCardID(14, cSubTypeID, 1);
                MyDll.AddIDCardID(15, cSubTypeID, 1);
                MyDll.AddIDCardID(16, cSubTypeID, 1);

                MyDll.AddIDCardID(1000, cSubTypeID, 1);
                MyDll.AddIDCardID(1001, cSubTypeID, 1);
                MyDll.AddIDCardID(1003, cSubTypeID, 1);
                MyDll.AddIDCardID(1004, cSubTypeID, 1);
                MyDll.AddIDCardID(1005, cSubTypeID, 1);
                MyDll.AddIDCardID(1107, cSubTypeID, 1);
                MyDll.AddIDCardID(1008, cSubTypeID, 1);
                MyDll.AddIDCardID(1009, cSubTypeID, 1);
                MyDll.AddIDCardID(1010, cSubTypeID, 1);

                // Recognition runs against the IDs added above rather than a single chosen type; 0
                // or below is shown as failure.
                nRv = MyDll.RecogIDCard();
                if (nRv <= 0)
                {
                    this.textBoxDisplayResult.Text = "返回值:";
                    this.textBoxDisplayResult.Text += nRv.ToString();
                    this.textBoxDisplayResult.Text += "\r\n";
                    this.textBoxDisplayResult.Text += "识别失败";
                    return;
                }

                // Reads fields exactly as the manual ID-card path does: indices from 1 until a
                // return of 3, with shared buffers and a shared ref length.
                int nLength = 128;
                char[] cArrBuffer = new char[nLength];
                char[] cArrFieldName = new char[nLength];
                this.textBoxDisplayResult.Text = "识别成功\r\n";
                int nIndex = 1;
                while (true)
                {
                    nRv = MyDll.GetRecogResult(nIndex, cArrBuffer, ref nLength);
                    if (nRv == 3) break;

                    MyDll.GetFieldName(nIndex, cArrFieldName, ref nLength);
                    this.textBoxDisplayResult.Text += new string(cArrFieldName);
                    this.textBoxDisplayResult.Text += ":";
                    this.textBoxDisplayResult.Text += new string(cArrBuffer);
                    this.textBoxDisplayResult.Text += "\r\n";
                    nIndex++;
                }
                //保存图像
                string sCurrentDir = System.Windows.Forms.Application.StartupPath + @"\";
                string sImageFile = sCurrentDir + "test.jpg";
                char[] cArrFileName = sImageFile.ToCharArray();
                nRv = MyDll.SaveImage(cArrFileName);
                if (nRv != 0)
                {
                    MessageBox.Show("保存图像失败！");
                    return;
                }

                //保存头像
                string sHeadImageFile = sCurrentDir + "test_Head.jpg";
                char[] cArrFileName2 = sHeadImageFile.ToCharArray();
                MyDll.SaveHeadImage(cArrFileName2);
            }
        }

        private void btnGetDeviceSN_Click(object sender, EventArgs e)
        {
            if (!m_bIsIDCardLoaded)
            {
                this.textBoxDisplayResult.Text = "识别核心未加载，请先加载识别核心";
                return;
            }

            // Only 16 chars are reserved here, and the same value is passed as the length.
            char[] cBuffer = new char[16];
            MyDll.GetDeviceSN(cBuffer, 16);
            this.textBoxDisplayResult.Text = new string(cBuffer);
        }

        //加载本地图片识别
        private void button1_Click(object sender, EventArgs e)
        {
            // Reads a fixed local file into memory instead of acquiring from the device, and
            // proceeds only when LoadImageToMemory returns 0; otherwise it returns with no
            // message.
            string path = "C:/test.jpg";
            int nRv = 0;
            nRv = MyDll.LoadImageToMemory(path, 0);
            if (nRv == 0)
            {
                int nCardType = int.Parse(this.textBoxCardType.Text);
                if (nCardType <= 0)
                {
                    this.textBoxDisplayResult.Text = "无效的证件类型";
                    return;
                }


                // The recognition and listing below match the scan handler's two branches, but no
                // images are saved afterwards.
                if (nCardType == 1010)
                {
                    nRv = MyDll.RecogBusinessCard(1);
                    if (nRv == 0)
                    {
                        this.textBoxDisplayResult.Text = "识别成功\r\n";
                        int nLength = 128;
                        int nOrder = 0;
                        while (true)
                        {
                            char[] cArrBuffer = new char[nLength];
                            char[] cArrFieldName = new char[nLength];
                            nRv = MyDll.GetBusinessCardFieldName(nOrder, cArrFieldName, ref nLength);
                            if (nRv <= 0) break;

                            int nCount = MyDll.GetBusinessCardResultCount(nOrder);
                            if (nCount == 0)
                            {
                                this.textBoxDisplayResult.Text += new string(cArrFieldName);
                                this.textBoxDisplayResult.Text += ":";
                                this.textBoxDisplayResult.Text += "";
                                this.textBoxDisplayResult.Text += "\r\n";
                            }

                            for (int nIndex = 0; nIndex < nCount; nIndex++)
                            {
                                nRv = MyDll.GetBusinessCardResult(nOrder, nIndex, cArrBuffer, ref nLength);
                                this.textBoxDisplayResult.Text += new string(cArrFieldName);
                                this.textBoxDisplayResult.Text += ":";
                                this.textBoxDisplayResult.Text += new string(cArrBuffer);
                                this.textBoxDisplayResult.Text += "\r\n";
                            }

                            nOrder++;
                        }
                    }
                }

                else
                {
                    int[] cSubTypeID = new int[1];
                    cSubTypeID[0] = 0;
                    nRv = MyDll.SetIDCardID(nCardType, cSubTypeID, 1);
                    nRv = MyDll.RecogIDCard();
                    if (nRv <= 0)
                    {
                        this.textBoxDisplayResult.Text = "返回值:";
                        this.textBoxDisplayResult.Text += nRv.ToString();
                        this.textBoxDisplayResult.Text += "\r\n";
                        this.textBoxDisplayResult.Text += "识别失败";
                        return;
                    }

                    int nLength = 128;
                    char[] cArrBuffer = new char[nLength];
                    char[] cArrFieldName = new char[nLength];
                    this.textBoxDisplayResult.Text = "识别成功\r\n";
                    int nIndex = 1;
                    while (true)
                    {
                        nRv = MyDll.GetRecogResult(nIndex, cArrBuffer, ref nLength);
                        if (nRv == 3) break;

                        MyDll.GetFieldName(nIndex, cArrFieldName, ref nLength);
                        this.textBoxDisplayResult.Text += new string(cArrFieldName);
                        this.textBoxDisplayResult.Text += ":";
                        this.textBoxDisplayResult.Text += new string(cArrBuffer);
                        this.textBoxDisplayResult.Text += "\r\n";
                        nIndex++;
                    }
                }
            }
        }
    }
}
