// Stand-in for the maker's SDK (CDLAB): validation of exported GIS layers. It checks that every shapefile layer beside the given path is complete (.shp with .shx and .dbf) and reports one row per missing part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CDLAB.Core.UI.Infrastructure;
using CDLAB.TatukWrapper.Validation;

namespace CDLAB.TatukWrapper.Validation
{
    public class ValidationDataProvider
    {
        public ValidationDataProvider(string path, string documentsPath)
        {
            Path = path;
            DocumentsPath = documentsPath;
        }

        public string Path { get; }

        public string DocumentsPath { get; }

        internal IEnumerable<string> GetLayerFiles()
        {
            var folder = Directory.Exists(Path) ? Path : System.IO.Path.GetDirectoryName(Path ?? string.Empty);
            return string.IsNullOrEmpty(folder) || !Directory.Exists(folder)
                ? Enumerable.Empty<string>()
                : Directory.GetFiles(folder, "*.shp").OrderBy(f => f);
        }
    }

    public class ValidationResult
    {
        public ValidationResult(List<ValidationResultRow> output)
        {
            Output = output;
        }

        public List<ValidationResultRow> Output { get; }

        public bool IsValid => Output.All(r => r.Level != ValidationResultFlags.Error);
    }
}

namespace CDLAB.GISValidator
{
    public class GisLayersValidation
    {
        private static readonly string[] requiredParts = { ".shx", ".dbf" };
        private readonly ValidationDataProvider dataProvider;
        private readonly string standard;

        public GisLayersValidation(ValidationDataProvider dataProvider, bool stopOnFirstError, bool checkOnlySelected, string standard)
        {
            this.dataProvider = dataProvider;
            this.standard = standard;
            RulesToCheck = dataProvider.GetLayerFiles().Count();
        }

        public event Action<int> RuleChecked;

        public double RulesToCheck { get; }

        public List<string> CustomColumns { get; } = new List<string>();

        public ValidationResult ValidateLayers(bool onlyErrors = false)
        {
            var rows = new List<ValidationResultRow>();
            foreach (var file in dataProvider.GetLayerFiles())
            {
                for (int i = 0; i < requiredParts.Length; i++)
                {
                    if (!File.Exists(Path.ChangeExtension(file, requiredParts[i])))
                    {
                        rows.Add(new ValidationResultRow
                        {
                            LayerName = Path.GetFileNameWithoutExtension(file),
                            Level = ValidationResultFlags.Error,
                            Description = $"{standard}: {Path.GetFileName(file)} has no {requiredParts[i]} file",
                            RuleId = i + 1,
                            ExternalId = requiredParts[i]
                        });
                    }
                }

                RuleChecked?.Invoke(1);
            }

            return new ValidationResult(rows);
        }
    }
}
