/*
 * Reserves a temporary PDF path and writes a companion HTML page that embeds that PDF at full
 * size, so a browser control can show the PDF by loading HtmlPath. The PDF content is not written
 * here; it goes to PdfPath. Dispose or the finalizer removes both temp files through their
 * TempFile wrappers.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
  using System;
  using System.IO;
  using Dalbetec.IO;
  using Dalbetec.Sdk.Commons;

  using log4net;

  public class PdfWrapperFile
  {
    static readonly ILog log = LogManager.GetLogger(typeof(PdfWrapperFile));

    private static String FIRST = "<html><body style=\"background-color: rgb(38,38,38); height: 100%; width: 100%; overflow: hidden; margin: 0\"><embed width=\"100%\" height=\"100%\" name=\"plugin\" id=\"plugin\" src=\"file:///";
    private static String LAST = "\" type=\"application/pdf\" internalinstanceid=\"3\"></body></html>";

    private TempFile mPdfTempFile;
    private TempFile mHtmlTempFile;

    public PdfWrapperFile()
    {
      TempFileManager manager = new TempFileManager(Folders.TempDirectory.FullName);

      string pdfPath = manager.NewRandomFile("preview-", ".pdf");
      log.Info("pdf original path: " + pdfPath);

      DirectoryInfo info = new DirectoryInfo(pdfPath);
      string shortPath = FileUtils.GetShortDirectoryPath(info.Parent.FullName) + "/" + info.Name;

      mPdfTempFile = new TempFile(pdfPath);

      string htmlPath = manager.NewRandomFile("preview-", ".html");
      mHtmlTempFile = new TempFile(htmlPath);

      shortPath = shortPath.Replace("\\", "/");

      String htmlString = FIRST + shortPath + LAST;

      log.Info("htmlString: " + htmlString);

      File.WriteAllText(mHtmlTempFile.Path, htmlString);
    }

    public string HtmlPath
    {
      get { return mHtmlTempFile.Path; }
    }

    public string PdfPath
    {
      get { return mPdfTempFile.Path; }
    }

    ~PdfWrapperFile()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        GC.SuppressFinalize(this);
      }
      // Failures while removing a temp file are ignored, and each field is set to null, so a
      // second Dispose does nothing.
      if (mHtmlTempFile != null)
      {
        try
        {
          mHtmlTempFile.Dispose();
        }
        catch
        {
        }
        mHtmlTempFile = null;
      }
      if (mPdfTempFile != null)
      {
        try
        {
          mPdfTempFile.Dispose();
        }
        catch
        {
        }
        mPdfTempFile = null;
      }
    }
  }
}
