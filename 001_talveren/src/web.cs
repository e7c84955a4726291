/*
 * Downloads a URL's response body into a local file in 128-byte chunks, returning true on success,
 * or showing the exception's message in a message box and returning false.
 */
using System;

namespace talveren
   {
    public class Web
      {
        public bool DownloadFile(string souce, string target)
         {
           try
              {
                System.Net.WebRequest web;
                System.IO.BinaryReader reader;
                System.Net.WebResponse response;
               web=System.Net.WebRequest.Create(souce);
                response=web.GetResponse();
               // The UTF8 encoding only matters for character reads, so raw bytes pass through
               // unchanged.
               reader=new System.IO.BinaryReader(response.GetResponseStream(),System.Text.Encoding.UTF8);

               // The target path is lowercased first, and FileMode.Create overwrites any existing
               // file.
               System.IO.FileStream fs=new System.IO.FileStream(target.ToLower(),System.IO.FileMode.Create);
               System.IO.BinaryWriter dat=new System.IO.BinaryWriter(fs);
                byte[] buffer=new byte[128];
                int  length=0;

                while((length=reader.Read(buffer,0,128))>0)
                  {
                    // A short read, such as 40 bytes, writes only those bytes and not the stale
                    // rest of the buffer.
                    if(length<128)
                      {
                        dat.Write(buffer,0,length);
                      }
                    else
                      {
                        dat.Write(buffer);
                      }
                  }
                reader.Close();
                dat.Close();
                response.Close();
               return true;
              }

           catch(Exception ex)
              {
                System.Windows.Forms.MessageBox.Show("Error: "+ex.Message);
                return false;
              }
        }
      }
   }
