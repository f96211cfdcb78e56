/*
 * Turns a list of objects into delimited text with CsvHelper, using a header row and the current
 * culture's formatting, and puts that text on the clipboard.
 */
namespace TordeBex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;


public class CommonExport
{
    public static void SaveToClipboard<TEntity>(List<TEntity> entities, string stDelimiter = "\t")
    {
        var csvConfig = new CsvConfiguration(CultureInfo.CurrentCulture)
        {
            HasHeaderRecord = true,
            Delimiter = stDelimiter,
            NewLine = Environment.NewLine,
            Encoding = Encoding.UTF8,
            IgnoreReferences = true,
            IncludePrivateMembers = false
        };

        using (MemoryStream ms = new MemoryStream())
        {
            using (StreamWriter writer = new StreamWriter(ms))
            using (var csv = new CsvWriter(writer, csvConfig, false))
            {
                // The header is written explicitly and ended with NextRecord before the rows
                // follow.
                csv.WriteHeader<TEntity>();
                csv.NextRecord();
                csv.WriteRecords(entities);

                // Flushing moves the writer's buffered text into the stream; ms.ToArray would
                // otherwise miss it.
                writer.Flush();
                Clipboard.SetText(Encoding.UTF8.GetString(ms.ToArray()));
            }
        }
    }
}
