/*
 * Validates an XML file against the XSD files listed one per line in a text file, with each line
 * read relative to a schema folder. SchemaValidate loads every listed schema into one set, using
 * the targetNamespace taken from each schema's root element. Validate then reads the document once
 * per schema, while ValidationCallBack collects errors and counts the schemas that only warned.
 * The result sits in the shared schemaIsValid field, which each call resets.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Text;
  using System.Xml;
  using System.Xml.Schema;
  using log4net;

  public class SharedProcessUtils
  {
    static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private SchemaErrors schemaIsValid;
    private int schemasUnableToValidate;

    private string mSchemaDirPath;
    private List<string> mRootSchemaPaths;   


    public SharedProcessUtils(string schemaDirPath, string schemaTxtPath)
    {
      mSchemaDirPath = schemaDirPath;
      mRootSchemaPaths = new List<string>();
      var schemaPaths = File.ReadAllLines(schemaTxtPath).ToList();

      log.Debug("Collecting root schema paths.");
      foreach (var path in schemaPaths)
      {
        log.Debug(schemaDirPath + "\\" + path);
        mRootSchemaPaths.Add(schemaDirPath + "\\" + path);
      }
    }

    /// <summary>
    /// Within one schema pass, a warning is counted only while Valid is still true, and every event
    /// sets Valid to false. So each pass adds at most one to the count, and nothing after an error.
    /// Errors add a (label, message) pair instead.
    /// </summary>
    private void ValidationCallBack(object sender, ValidationEventArgs args)
    {
      if (args.Severity == XmlSeverityType.Warning)
      {
        if (schemaIsValid.Valid)
        {
          // Check if process schema can validate the ksz registration request.
          ++schemasUnableToValidate;
        }
      }
      else
      {
        var error = new KeyValuePair<string, string>("Hibás formátum", args.Message);
        schemaIsValid.listOfErrors.Add(error);
      }
      schemaIsValid.Valid = false;
    }

    private void Validate(string filename, XmlSchemaSet schemaSet)
    {
      schemasUnableToValidate = 0;

      // Iterate through all schemas
      foreach (XmlSchema schema in schemaSet.Schemas())
      {
        log.Debug("Validating " + filename + " with schema " + schema.SourceUri);
        schemaIsValid.Valid = true;

        XmlReaderSettings settings = new XmlReaderSettings();
        settings.Schemas.Add(schema);
        settings.ValidationEventHandler += ValidationCallBack;
        settings.ValidationType = ValidationType.Schema;

        settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

        XmlReader reader = XmlReader.Create(filename, settings);
        while (reader.Read()) { }
        reader.Close();
      }

      // if none of the schemas could validate
      if (schemaSet.Schemas().Count == schemasUnableToValidate)
      {
        schemaIsValid.listOfErrors.Add(new KeyValuePair<string, string>(
          "Figyelmeztetés",
        "A kérelem formanyomtatványa nem felel meg a Cégszolgálat honlapján közzétett XML sémadefiníciónak, így nem sikerült az ellenőrzése."));
      }

      // If there was no validation error then it could be validated: true
      if (schemaIsValid.listOfErrors.Count() == 0)
      {
        // With no entries, the file counts as valid even if warnings left Valid false; otherwise
        // Valid keeps whatever the last pass left.
        schemaIsValid.Valid = true;
      }
    }

    public SchemaErrors SchemaValidate(string fileName)
    {
      schemaIsValid.Valid = true;
      schemaIsValid.listOfErrors = new List<KeyValuePair<string, string>>();

      var schemaSet = new XmlSchemaSet();
      var validationSchemaFound = false;

      foreach (string rootPath in mRootSchemaPaths)
      {
        log.Debug("Add targetNamespace from " + rootPath + " to schemaSet");
        schemaSet.Add(GetAttribute(rootPath, "targetNamespace"), rootPath);
        validationSchemaFound = true;
      }

      // The flag is false only when the text file listed no paths; that case returns invalid with
      // one warning entry and skips validation.
      if (!validationSchemaFound)
      {
        schemaIsValid.Valid = false;
        schemaIsValid.listOfErrors.Add(new KeyValuePair<string, string>(
          "Figyelmeztetés",
          "A kérelem formanyomtatványához nem található a Cégszolgálat honlapjáról letöltött XML sémadefiníció, így nem sikerült az ellenőrzése."));

        return schemaIsValid;
      }

      Validate(fileName, schemaSet);

      return schemaIsValid;
    }

    public static string GetAttribute(string schemaUri, string name)
    {
      using (FileStream fileStream = File.OpenRead(schemaUri))
      {
        XmlDocument schemaDoc = new XmlDocument();
        // With a null resolver, loading the file fetches no external resources.
        schemaDoc.XmlResolver = null;
        schemaDoc.Load(fileStream);

        return schemaDoc.DocumentElement.GetAttribute(name);
      }
    }

    private static string StreamToString(Stream stream)
    {
      // Rewinds the stream so all of it is read; disposing the reader also disposes the stream.
      stream.Position = 0;

      using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
      {
        return reader.ReadToEnd();
      }
    }
  }
}
