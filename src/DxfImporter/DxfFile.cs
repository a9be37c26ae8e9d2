/*
 * Reads a DXF text file as alternating code and value lines and collects the supported entities of
 * its ENTITIES section. Parse feeds every pair to ProcessSection, which tracks the current section
 * and passes pairs inside ENTITIES to ProcessEntity. That method starts a new entity on each
 * code-0 pair and hands the following pairs to it until the next code 0.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace DxfImporter
{
    public class DxfFile
    {
        public List<DxfEntity> entities = new List<DxfEntity>();

        DxfSection currentSection;

        DxfEntity currentEntity;

        public void Parse(string path)
        {
            using var fileStream  = File.OpenRead(path);
            using var readToFile  = new StreamReader(fileStream);

            // Ends at end of file; a final code line with no value line after it is dropped.
            while (true)
            {
                var l = readToFile.ReadLine();
                if (l == null) break;
                
                var val = readToFile.ReadLine();

                if (val == null) break;

                // The code line must parse as an integer, otherwise int.Parse throws and the whole
                // parse stops.
                ProcessSection(int.Parse(l), val);
            }    

            readToFile.Close();
            fileStream.Close();
        }

        private void ProcessSection(int key, string value)
        {
            // A section header resets the state, so later pairs are ignored until a code-2 name of
            // ENTITIES selects the entity section.
            if (key == 0 && value == "SECTION")
            {
                currentSection = DxfSection.None;
                return;
            }
            else if (key == 2 && currentSection == DxfSection.None)
            {
                if (value== "ENTITIES") currentSection = DxfSection.Entitites;
                return;
            }
            else if (currentSection == DxfSection.Entitites)
            {
                ProcessEntity(key, value);
            }
        }

        private void ProcessEntity(int key, string value)
        {
            if (key == 0)
            {
                switch (value)
                {
                    case "CIRCLE":
                        currentEntity = new DxfCircle();
                        // Added before its data arrives; later pairs change this same object
                        // through currentEntity, so the list entry is filled in as parsing
                        // continues.
                        entities.Add(currentEntity);
                        break;
                    case "LWPOLYLINE":
                        currentEntity = new DxfLwPolyline();
                        entities.Add(currentEntity);
                        break;
                    case "LINE":
                        currentEntity = new DxfLine();
                        entities.Add(currentEntity);
                        break;
                    case "ARC":
                        currentEntity = new DxfArc();
                        entities.Add(currentEntity);
                        break;
                    case "ELLIPSE":
                        currentEntity = new DxfEllipse();
                        entities.Add(currentEntity);
                        break;
                    case "ENDSEC": // end current section
                        currentEntity = null;
                        break;
                    default:
                        // The unknown entity's codes are dropped, not given to the one before it.
                        Debug.Log("Unknown Entity: " + value);
                        currentEntity = null;
                        break;
                }
            }
            else
            {
                // Null after ENDSEC or an unknown type, so those codes are skipped.
                if(currentEntity != null)
                {
                    currentEntity.Process(key, value);
                }
            }
        }
    }
}
