/*
 * Fetches data over HTTP for a Windows Forms program: a form-encoded POST that returns the
 * response body, a GET that returns text, and a GET whose body is saved to a file under a given
 * folder. The read loops pull up to chunkSize bytes at a time into memory and call
 * Application.DoEvents between chunks so the UI keeps running, which also lets a UI handler set
 * the shared Abort flag to stop the loop. Failures are not thrown; they set the shared
 * ErrorMessage and return "ERROR", an empty string or false. Only downloadFromWeb raises
 * bytesDownloaded progress events.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace WebIO
{
    delegate void BytesDownloadedEventHandler(ByteArgs e);

    /// <summary>
    /// Progress payload: downloaded is a byte count, and total is the response ContentLength, which
    /// is -1 when the server sends no length.
    /// </summary>
    class ByteArgs : System.EventArgs
    {
        int _downloaded;
        int _total;

        public int downloaded
        {
            get { return _downloaded; }
            set { _downloaded = value; }
        }
        public int total
        {
            get { return _total; }
            set { _total = value; }
        }
    }

    class webdata {
        /// <summary>
        /// Holds the message of the last caught exception; a successful call does not clear it, so
        /// read it only right after a call reports failure.
        /// </summary>
        public static String ErrorMessage = "";
        /// <summary>
        /// Checked before each chunk read; nothing here resets it, so once it is set every later
        /// readFromWeb or downloadFromWeb returns an empty string or false without saving anything.
        /// </summary>
        public static Boolean Abort = false;
        public static event BytesDownloadedEventHandler bytesDownloaded;
        /// <summary>
        /// Buffer size in bytes for each Read; a single read may return fewer bytes.
        /// </summary>
        public static int chunkSize=1024;

        public static String Post(String url, String values) {
            String xmlresult = "";
            try {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // ASCII encoding turns any non-ASCII character into '?', so values must already be
                // URL-encoded.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(values);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = data.Length;
                Stream stream = request.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string ret = response.StatusCode.ToString();
                // GetResponse throws for error statuses, which then land in the catch; this test
                // also turns other success codes such as Created into "ERROR".
                if (ret == "OK") {
                    Stream responseStream = response.GetResponseStream();
                    StreamReader myreader = new StreamReader(responseStream);
                    xmlresult = myreader.ReadToEnd();
                    myreader.Close();
                } else {
                    xmlresult = "ERROR";
                }
                response.Close();
            } catch (Exception ex) {
                ErrorMessage = ex.Message;
                xmlresult = "ERROR";
            }
            return xmlresult;
        }

        public static String readFromWeb(String URL, String file)
        {
            try {
                Byte[] res = new Byte[0];
                WebRequest req = WebRequest.Create(URL + file);
                WebResponse response = req.GetResponse();
                Stream stream = response.GetResponseStream();
                byte[] buf = new byte[chunkSize];
                int total = (int)response.ContentLength;

                ByteArgs bytes = new ByteArgs();
                bytes.downloaded = 0;
                bytes.total = total;

                MemoryStream mem = new MemoryStream();

                while (!Abort)
                {
                    int size= stream.Read(buf, 0, buf.Length);
                    if (size == 0) {
                        bytes.downloaded = total;
                        bytes.total = total;
                        break;
                    } else {
                        mem.Write(buf, 0, size);
                        System.Windows.Forms.Application.DoEvents();

                        bytes.downloaded = size;
                        bytes.total = total;
                    }
                }
                
                res = mem.ToArray();
                stream.Close();
                mem.Close();
                if (Abort) {
                    return ("");
                }
                // Encoding.Default depends on the platform, so non-ASCII text may decode
                // differently on different machines.
                return System.Text.Encoding.Default.GetString(res);
            }
            catch (Exception ex) {
                ErrorMessage = ex.Message;
                return ("");
            }

        }

        public static Boolean downloadFromWeb(String URL, String file, String targetFolder)
        {
            try
            {
                Byte[] res = new Byte[0];
                // The name comes from the server: a name that leads out of targetFolder is refused.
                string target = Path.GetFullPath(targetFolder + file.Replace('\\', Path.DirectorySeparatorChar));
                if (!target.StartsWith(Path.GetFullPath(targetFolder))) {
                    return false;
                }

                WebRequest req = WebRequest.Create(URL + file);
                WebResponse response = req.GetResponse();
                Stream stream = response.GetResponseStream();
                byte[] buf = new byte[chunkSize];
                int total = (int)response.ContentLength;

                ByteArgs bytes = new ByteArgs();
                bytes.downloaded = 0;
                bytes.total = total;

                // An initial event with downloaded 0 lets listeners set up their progress range
                // before any data arrives.
                if (bytesDownloaded != null) {
                    bytesDownloaded(bytes);
                }

                MemoryStream mem = new MemoryStream();

                while (!Abort)
                {
                    int size= stream.Read(buf, 0, buf.Length);
                    if (size == 0)
                    {
                        // The final event reports total, which is -1 if the length was unknown.
                        bytes.downloaded = total;
                        bytes.total = total;
                        if (bytesDownloaded != null)
                        {
                            bytesDownloaded(bytes);
                        }
                        break;
                    }
                    else
                    {
                        mem.Write(buf, 0, size);
                        System.Windows.Forms.Application.DoEvents();
                        // The same ByteArgs instance is reused, so downloaded accumulates: a
                        // 2500-byte file read in 1024-byte chunks reports 0, 1024, 2048, 2500 and
                        // then a final 2500.
                        bytes.downloaded += size;
                        bytes.total = total;
                        if (bytesDownloaded != null) {
                            bytesDownloaded(bytes); 
                        }
                    }
                }
                res = mem.ToArray();
                stream.Close();
                mem.Close();
                if (!Abort) {
                    // Waits at least 100 ms while still pumping UI messages; Abort is not checked
                    // again after this pause.
                    Sleep(100);
                    // FileMode.Create overwrites an existing file; the whole body is held in
                    // memory until this write.
                    FileStream outfile = new FileStream(target, FileMode.Create);
                    outfile.Write(res, 0, res.Length);
                    outfile.Close();
                    return true;
                } else {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return (false);
            }

        }


        /// <summary>
        /// Blocks the calling thread for at least the given number of milliseconds in 1 ms steps,
        /// calling DoEvents after each step so the form keeps handling input; zero or a negative
        /// value returns at once.
        /// </summary>
        public static void Sleep(int milliseconds) {
            for (int i = 0; i < milliseconds; i++) {
                Thread.Sleep(1);
                System.Windows.Forms.Application.DoEvents();
            }
        }
    }
}
