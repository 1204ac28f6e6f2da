using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.ComponentModel;
using Dalbetec.Common;
using Dalbetec.IO;

namespace Dalbetec.Net.Http
{
#pragma warning disable 1591

  /// <summary>
  /// One file section of the form. Size is header bytes plus the file length read at construction.
  /// If the file changes before upload, the request's ContentLength no longer matches.
  /// </summary>
  class FilePart
  {
    private String mKey;
    private FileInfo mFile;
    private byte[] mHeaderData;
    private long mSize;


    public string Key
    {
      get { return mKey; }
    }

    public FileInfo File
    {
      get { return mFile; }
    }

    public byte[] Header
    {
      get { return mHeaderData; }
      internal set { mHeaderData = value; }
    }

    public long Size
    {
      get { return mSize; }
      internal set { mSize = value; }
    }

    public System.IO.FileStream GetInputStream()
    {
      return mFile.OpenRead();
    }

    public FilePart(string key, FileInfo file, byte[] header)
    {
      this.mKey = key;
      this.mFile = file;
      mHeaderData = header;
      // For example, a 120-byte header and a 5000-byte file give Size 5120. FileInfo.Length throws
      // if the file does not exist.
      mSize = mHeaderData.Length + file.Length;
    }
  }


  /// <summary>
  /// Manages POST requests that have a <c>Content-Type</c> 
  /// <c>multipart/form-data</c>.
  /// </summary>
  public class MultipartFormRequest : IDisposable
  {

    /// <summary>
    /// Alapértelmezett kódolás.
    /// </summary>
    public static readonly Encoding DEFAULT_ENCODING = Encoding.UTF8;

    private const int DEFAULT_BUFFERSIZE = 12250;
    private String mBoundary;
    private Encoding mRequestEncoding;
    private MemoryStream mDataStream;
    private byte[] mFooter;
    private List<FilePart> mFiles;
    private int mBufferSize;
    private long mTotalLength;

    /// <summary>
    /// Ez változtatódik, amikor a <c>WriteToStream</c> metódust fut, 
    /// és <c>upload-oljuk</c> az adatokat.
    /// </summary>
    private long mCurrentLength;


    /// <summary>
    /// Egy új <c>boundary</c> szöveg létrehozása.
    /// </summary>
    /// <returns></returns>
    private static string CreateBoundary()
    {
      // Boundary is 30 dashes plus the 32 hex digits of a new GUID. The random part keeps it from
      // occurring inside the part data.
      return string.Format("------------------------------{0}", System.Guid.NewGuid().ToString().Replace("-", ""));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultipartFormRequest"/> class with a default
    /// boundary.
    /// </summary>
    public MultipartFormRequest()
      : this(CreateBoundary(), DEFAULT_ENCODING)
    { }


    /// <summary>
    /// Initializes a new instance of the <see cref="MultipartFormRequest"/> class with a specified
    /// boundary and text encoding.
    /// </summary>
    /// <param name="boundary">A kérés boundary-ja.</param>
    /// <param name="encoding">A kértés kódolása. Lásd még: <see cref="DEFAULT_ENCODING"/></param>
    public MultipartFormRequest(string boundary, Encoding encoding)
    {
      if (string.IsNullOrEmpty(boundary))
      {
        throw new ArgumentException("Mandatory parameter missing: boundary");
      }

      this.mBoundary = boundary;
      this.mRequestEncoding = encoding;
      this.mDataStream = new MemoryStream();
      this.mFiles = new List<FilePart>();
      this.mBufferSize = DEFAULT_BUFFERSIZE;
      // The footer is counted from the start, so a request with no parts still has a ContentLength
      // equal to the footer size.
      this.mFooter = mRequestEncoding.GetBytes(string.Format("--{0}--\r\n", this.mBoundary));
      this.mTotalLength = this.mFooter.Length;
      this.mCurrentLength = 0;
    }

    /// <summary>
    /// This property indicates the amount of bytes that will be written per time to the request stream.
    /// The default value is 12250 bytes (12KB).
    /// </summary>
    public Int32 BufferSize
    {
      get { return mBufferSize; }
      // Not validated; the value is passed straight to StreamCopier.
      set { mBufferSize = value; }
    }


    /// <summary>
    /// Retrieves the content length of the multipart-form request.
    /// </summary>
    public long ContentLength
    {
      get { return mTotalLength; }
    }


    /// <summary>
    /// Adds a key / value string part to the form-multipart request.
    /// This will be encoded using the request encoding.
    /// </summary>
    /// <param name="key">Name of the value</param>
    /// <param name="value">Value to post</param>
    public void AddStringPart(string key, string value)
    {
      AddStringPart(key, value, mRequestEncoding);
    }

    /// <summary>
    /// Adds a key / value string part to the form-multipart request.
    /// </summary>
    /// <param name="key">Name of the value</param>
    /// <param name="value">Value to post</param>
    /// <param name="encoding">Encoding to use</param>
    public void AddStringPart(string key, string value, Encoding encoding)
    {
      // String parts are encoded and buffered in memory at once. Key and value are inserted as is,
      // and the byte count uses the given encoding, so ContentLength stays exact even if it
      // differs from the request encoding.
      byte[] headerData = encoding.GetBytes(
        string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n",
            this.mBoundary,
            key,
            value)
      );
      mDataStream.Write(headerData, 0, headerData.Length);
      mTotalLength += headerData.Length;
    }


    /// <summary>
    /// Adds a file to the form-multipart request.
    /// </summary>
    /// <param name="key">Name of the value</param>
    /// <param name="file">File to post</param>
    public void AddFilePart(string key, FileInfo file)
    {
      byte[] header = mRequestEncoding.GetBytes(
        string.Format(
              "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: application/octet-stream\r\n\r\n",
              mBoundary,
              key,
              file.Name
        )
      );
      FilePart filePart = new FilePart(key, file, header);
      mFiles.Add(filePart);
      // Only the sizes are counted now; the file itself is opened during WriteToStream.
      mTotalLength += filePart.Size + mRequestEncoding.GetBytes("\r\n").Length;
    }


    /// <summary>
    /// Dispose of managed and unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // Releases only the buffer of string parts. Files are opened and closed per part inside
      // WriteToStream.
      this.mDataStream.Close();
      this.mDataStream.Dispose();
    }



    /// <summary>
    /// Returns the headers for a specifict POST request. You can use these
    /// headers to set data on a HttpWebRequest object.
    /// </summary>
    /// <returns></returns>
    public string GetContentType()
    {
      return string.Format("multipart/form-data; boundary={0}", this.mBoundary);
    }

    /// <summary>
    /// Body order is all file parts, then all string parts, then the footer, whatever order the
    /// parts were added in. A cancellation returns early, leaving fewer bytes written than
    /// ContentLength.
    /// </summary>
    public void WriteToStream(Stream stream, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
    {
      StreamCopier streamCopier = new StreamCopier(mBufferSize);
      byte[] lineBreak = mRequestEncoding.GetBytes("\r\n");


      StreamCopierAsyncOperation streamCopierAsyncOperation = null;
      if (asyncOperation != null)
      {
        streamCopierAsyncOperation = new StreamCopierAsyncOperation(asyncOperation, this.mTotalLength);
      }


      foreach (FilePart file in mFiles)
      {
        if (asyncOperation != null && asyncOperation.Cancelled)
        {
          return;
        }
        stream.Write(file.Header, 0, file.Header.Length);
        mCurrentLength = file.Size;
        using (FileStream inputStream = file.GetInputStream())
        {
          streamCopier.Copy(new StreamCopyWorkParams(inputStream, mCurrentLength, stream), streamCopierAsyncOperation);
          if (asyncOperation != null && asyncOperation.Cancelled)
          {
            return;
          }
          stream.Write(lineBreak, 0, lineBreak.Length);
        }
      }
      // Rewind, because AddStringPart left the position at the end of the buffered data.
      mDataStream.Position = 0;
      streamCopier.Copy(new StreamCopyWorkParams(mDataStream, stream), streamCopierAsyncOperation);

      if (asyncOperation != null && asyncOperation.Cancelled)
      {
        return;
      }

      stream.Write(mFooter, 0, mFooter.Length);
      stream.Flush();
    }

    public HttpWebResponse Post(HttpWebRequest httpWebRequest)
    {
      return Post(httpWebRequest, null);
    }

    /// <summary>
    /// Handles HTTP POST requests for specified <see cref="HttpWebRequest" />.
    /// </summary>
    /// <param name="request">HttpWebRequest object to post data to.</param>
    public HttpWebResponse Post(HttpWebRequest request, IAsyncOperation<ProgressChangedEventArgs> asyncOperation)
    {
      // ContentLength is fixed before the request stream opens, so the body written afterwards
      // must be exactly that many bytes.
      request.Method = "POST";
      request.ContentType = this.GetContentType();
      long contentLength = this.ContentLength;
      request.ContentLength = contentLength;

      using (Stream stream = request.GetRequestStream())
      {
        WriteToStream(stream, asyncOperation);
      }
      return request.GetResponse() as HttpWebResponse;
    }


    /// <summary>
    /// Turns the per-step byte counts from StreamCopier into a running percentage of the whole
    /// request. Progress keeps adding up across all parts.
    /// </summary>
    class StreamCopierAsyncOperation : IAsyncOperation<StreamCopyProgressEventArgs>
    {
      private IAsyncOperation<ProgressChangedEventArgs> mAsyncOperation;
      private long mTotalLength;
      private long mPosted;

      public StreamCopierAsyncOperation(IAsyncOperation<ProgressChangedEventArgs> asyncOperation, long totalLength)
      {
        mAsyncOperation = asyncOperation;
        mTotalLength = totalLength;
        mPosted = 0;
      }

      public bool Cancelled
      {
        get { return mAsyncOperation.Cancelled; }
      }

      public void PostProgressChanged(StreamCopyProgressEventArgs progressChangedEventArgs)
      {
        mPosted += progressChangedEventArgs.CopiedCount;

        mAsyncOperation.PostProgressChanged(
          new ProgressChangedEventArgs(
            Convert.ToInt32((mPosted*100)/mTotalLength), 
            null));
      }
    }

#pragma warning restore 1591
  }
}
