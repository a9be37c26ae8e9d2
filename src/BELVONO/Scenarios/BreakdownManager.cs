/*
 * Keeps breakdown points in step with JSON saves. Initialize first writes the points' current
 * states as the default save. It then loads the configured file and copies each saved entry's
 * broken flag onto the point with the same Uuid; LoadSave applies a save already in memory the
 * same way. GetAllSaves yields the loadable saves in the Breakdowns folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BELVONO.Utils;
using IO = System.IO;

namespace BELVONO.Scenarios {
    public class BreakdownManager : MonoBehaviour, IInitializable {

        [SerializeField]
        private string fileToLoad = "custom.json";

        private List<IBreakdownPoint> points = new List<IBreakdownPoint>();

        private BreakdownSave loadedSave = null;

        /// <summary>
        /// Replaces the point list, then initializes. The parameterless overload uses the current
        /// list, which starts empty.
        /// </summary>
        public void Initialize(List<IBreakdownPoint> points) {
            this.points = points;
            Initialize();
        }

        public void Initialize() {
            if(points.Count == 0) {
                Debug.LogError("BreakdownManager initializing without BreakdownPoints! Make sure that you are using proper Initialize() method.");
            }

            // Defaults are written before the custom file is applied, so default.json records the
            // states the points had beforehand.
            SaveDefaults();
            LoadBreakdowns();
        }

        public void LoadSave(BreakdownSave save) {
            loadedSave = save;
            ApplyBreakdowns();
        }

        public void LoadBreakdowns() {
            loadedSave = new BreakdownSave();
            loadedSave.Filename = fileToLoad;
            // A failed load clears loadedSave and leaves the points as they are.
            if (loadedSave.LoadFromFile()) {
                ApplyBreakdowns();
            } else {
                loadedSave = null;
            }
        }

        public void SaveDefaults() {
            BreakdownSave save = new BreakdownSave() {
                Name = "Default",
                Filename = "default.json",
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                HideInGame = false,

                entries = points.ConvertAll((p) => p as IBreakdownEntry)
            };

            save.SaveToFile();
        }

        public void SetBrokenAll(bool isBroken) {
            foreach(IBreakdownPoint b in points) {
                b.SetBroken(isBroken);
            }
        }

        public IEnumerable<BreakdownSave> GetAllSaves() {
            string saveDir = PathUtils.GetPath("", "Breakdowns");

            // Because this is an iterator, the folder is read only when enumeration begins, and a
            // missing folder throws at that point.
            string[] saveFiles = IO.Directory.GetFiles(saveDir);
            foreach(string file in saveFiles) {
                BreakdownSave save = new BreakdownSave();
                save.Filename = IO.Path.GetFileName(file);
                // Saves that failed to load are skipped.
                if (save.LoadFromFile()) {
                    yield return save;
                }
            }
        }

        private bool ApplyBreakdowns() {
            if (loadedSave == null) {
                return false;
            }

            // Every entry is checked against every point. An entry with no matching Uuid is
            // ignored, and with duplicate Uuids the later entry wins.
            foreach(IBreakdownEntry entry in loadedSave.entries) {
                foreach(IBreakdownPoint point in points) {
                    if(entry.Uuid == point.Uuid) {
                        point.SetBroken(entry.IsBroken);
                    }
                }
            }
            return true;
        }
    }
}
