/*
 * Declares the P/Invoke entry points of the native IDCard library, plus kernel32's LoadLibrary, as
 * static members of the nested MyDll class that Form1's handlers call. CharSet.Unicode marshals
 * each char[] and string as UTF-16, so the native side works with wide characters. Text comes back
 * through caller-allocated char arrays whose capacity is passed either as an int or by ref. Status
 * comes back as an int code or a bool, and what counts as success differs from call to call, as
 * the comments on each entry note.
 */
using System.Runtime.InteropServices;

namespace CSharpDemo
{
    public partial class Form1
    {
        public static  class MyDll
        {
            #region 下面为IDCard.dll的接口
            /// <summary>
            /// Form1 calls this before InitIDCard and treats a return of 0 as failure, following
            /// the Win32 convention; with the default ANSI charset the call binds to LoadLibraryA.
            /// </summary>
            [DllImport("kernel32", EntryPoint = "LoadLibrary")]
            public static extern int LoadLibrary(string strDllName);


            /// <summary>
            /// Form1 passes the user ID text, type 1 and a null directory, and only a return of 0
            /// counts as success.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "InitIDCard", CharSet = CharSet.Unicode)]
            public static extern int InitIDCard(char[] cArrUserID, int nType, char[] cArrDirectory);


            /// <summary>
            /// nBufferLen is passed by ref, so the native side can change it; Form1 reads indices
            /// from 1 upward and stops when this returns 3.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "GetRecogResult", CharSet = CharSet.Unicode)]
            public static extern int GetRecogResult(int nIndex, char[] cArrBuffer, ref int nBufferLen);


            /// <summary>
            /// Form1 treats a result above 0 as success, and 0 or below as failure.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "RecogIDCard", CharSet = CharSet.Unicode)]
            public static extern int RecogIDCard();


            [DllImport("IDCard", EntryPoint = "GetFieldName", CharSet = CharSet.Unicode)]
            public static extern int GetFieldName(int nIndex, char[] cArrBuffer, ref int nBufferLen);


            /// <summary>
            /// Form1 checks for 0 as success and passes either the scan-size text or 21.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "AcquireImage", CharSet = CharSet.Unicode)]
            public static extern int AcquireImage(int nCardType);


            /// <summary>
            /// Form1 treats 0 as success, and skips SaveHeadImage otherwise.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "SaveImage", CharSet = CharSet.Unicode)]
            public static extern int SaveImage(char[] cArrFileName);

            [DllImport("IDCard", EntryPoint = "SaveHeadImage", CharSet = CharSet.Unicode)]
            public static extern int SaveHeadImage(char[] cArrFileName);


            [DllImport("IDCard", EntryPoint = "GetCurrentDevice", CharSet = CharSet.Unicode)]
            public static extern int GetCurrentDevice(char[] cArrDeviceName, int nLength);

            /// <summary>
            /// Declared void, so no failure is reported; the caller's buffer holds whatever the
            /// native side wrote.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "GetVersionInfo", CharSet = CharSet.Unicode)]
            public static extern void GetVersionInfo(char[] cArrVersion, int nLength);


            [DllImport("IDCard", EntryPoint = "CheckDeviceOnline", CharSet = CharSet.Unicode)]
            public static extern bool CheckDeviceOnline();


            /// <summary>
            /// Like the two setters below it, Form1 reads true as success and shows the failure
            /// text otherwise.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "SetAcquireImageType", CharSet = CharSet.Unicode)]
            public static extern bool SetAcquireImageType(int nLightType, int nImageType);

   
            [DllImport("IDCard", EntryPoint = "SetUserDefinedImageSize", CharSet = CharSet.Unicode)]
            public static extern bool SetUserDefinedImageSize(int nWidth, int nHeight);

        
            [DllImport("IDCard", EntryPoint = "SetAcquireImageResolution", CharSet = CharSet.Unicode)]
            public static extern bool SetAcquireImageResolution(int nResolutionX, int nResolutionY);

            /// <summary>
            /// Form1 calls this before a manual recognition, with a one-element subtype array
            /// holding 0 and a count of 1.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "SetIDCardID", CharSet = CharSet.Unicode)]
            public static extern int SetIDCardID(int nMainID, int[] nSubID, int nSubIdCount);

            /// <summary>
            /// The timer path uses this instead of SetIDCardID, calling it once per main ID on
            /// every triggered grab.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "AddIDCardID", CharSet = CharSet.Unicode)]
            public static extern int AddIDCardID(int nMainID, int[] nSubID, int nSubIdCount);


            [DllImport("IDCard", EntryPoint = "RecogIDCardEX", CharSet = CharSet.Unicode)]
            public static extern int RecogIDCardEX(int nMainID, int nSubID);

            /*
             * 调用该函数获取按键状态
             * 
             * 返回0时无键按下，1左键按下，2右键按下
             */
            [DllImport("IDCard", EntryPoint = "GetButtonDownType", CharSet = CharSet.Unicode)]
            public static extern int GetButtonDownType();

            //该函数用于设备与核心通讯中，来判定设备状态 0无信号 1 触发按钮按下告诉核心进行采集 2 站立式图像采集命令
            [DllImport("IDCard", EntryPoint = "GetGrabSignalType", CharSet = CharSet.Unicode)]
            public static extern int GetGrabSignalType();


            /// <summary>
            /// Form1 calls this once, right after a successful InitIDCard, with both arguments set
            /// to 1.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "SetSpecialAttribute", CharSet = CharSet.Unicode)]
            public static extern int SetSpecialAttribute(int nType, int nSet);


            /// <summary>
            /// Called only from FormClosing, and only while the loaded flag is set.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "FreeIDCard", CharSet = CharSet.Unicode)]
            public static extern void FreeIDCard();

            /*
             *获取设备SN码,该函数需在设备成功连接后才可调用
             */
            [DllImport("IDCard", EntryPoint = "GetDeviceSN", CharSet = CharSet.Unicode)]
            public static extern int GetDeviceSN(char[] cArrSn, int nLength);

            #region 名片接口
            [DllImport("IDCard", EntryPoint = "GetBusinessCardResult", CharSet = CharSet.Unicode)]
            public static extern int GetBusinessCardResult(int nID, int nIndex, char[] cArrBuffer, ref int nBufferLen);


            /// <summary>
            /// Form1 calls this with 1 when the card type is 1010, and lists fields only when it
            /// returns 0.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "RecogBusinessCard", CharSet = CharSet.Unicode)]
            public static extern int RecogBusinessCard(int nType);


            /// <summary>
            /// Form1 walks nID from 0 and stops at the first call that returns 0 or less; the ref
            /// length then sizes the next buffers.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "GetBusinessCardFieldName", CharSet = CharSet.Unicode)]
            public static extern int GetBusinessCardFieldName(int nID, char[] cArrBuffer, ref int nBufferLen);


            /// <summary>
            /// A count of 0 still makes Form1 print the field name, with an empty value.
            /// </summary>
            [DllImport("IDCard", EntryPoint = "GetBusinessCardResultCount", CharSet = CharSet.Unicode)]
            public static extern int GetBusinessCardResultCount(int nID);
            #endregion

            //加载本地图片到内存
            [DllImport("IDCard", EntryPoint = "LoadImageToMemory", CharSet = CharSet.Unicode)]
            public static extern int LoadImageToMemory(string path, int nType);
            #endregion
        }
    }
}
