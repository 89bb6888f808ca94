// Stand-in for the host application's script file reader (UIUtils.ScriptFile): the options header
// of a script, lines of the form "//@ reference <assembly>", "//@ import <namespace>" and
// "//@ language <name>" before the script text.
using System;
using System.Collections.Generic;
using System.IO;

namespace Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIUtils
{
    public sealed class ScriptFile : IDisposable
    {
        private const string OptionPrefix = "//@";
        private readonly List<string> m_references = new List<string>();
        private readonly List<string> m_imports = new List<string>();

        private ScriptFile()
        {
            Language = "CSharp";
        }

        public string Language { get; private set; }
        public string[] GetReferences() { return m_references.ToArray(); }
        public string[] GetImports() { return m_imports.ToArray(); }

        /// <summary>
        /// Reads the leading option lines; the first other line ends the header. The reader keeps
        /// what it has buffered beyond them.
        /// </summary>
        public static ScriptFile ParseOptions(StreamReader reader)
        {
            ScriptFile file = new ScriptFile();
            string line;
            while ((line = reader.ReadLine()) != null && line.TrimStart().StartsWith(OptionPrefix, StringComparison.Ordinal))
            {
                string[] parts = line.TrimStart().Substring(OptionPrefix.Length).Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                    throw new FormatException("Script option without a value: " + line);
                string value = parts[1].Trim();
                switch (parts[0].ToLowerInvariant())
                {
                    case "reference": file.m_references.Add(value); break;
                    case "import": file.m_imports.Add(value); break;
                    case "language": file.Language = value; break;
                    default: throw new FormatException("Unknown script option: " + parts[0]);
                }
            }
            return file;
        }

        public void Dispose()
        {
        }
    }
}
