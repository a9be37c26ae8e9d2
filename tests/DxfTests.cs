// Tests of the DXF reader (issue 2): DxfFile.Parse on a small drawing.
using System.IO;
using DxfImporter;
using UnityEngine;
using Xunit;

public class DxfTests
{
	[Fact]
	public void ParseSkipsHeaderAndReadsEntitiesInFileOrder()
	{
		string path = Path.GetTempFileName();
		// Each DXF pair is a group-code line, then a value line. The HEADER variables must be
		// skipped. In ENTITIES, codes 10/20/30 give a point, 11/21/31 the end of a LINE, 40 a
		// CIRCLE radius, 90 the LWPOLYLINE vertex count and 70 = 1 its closed flag.
		File.WriteAllText(path, string.Join("\r\n",
			"  0", "SECTION", "  2", "HEADER", "  9", "$EXTMIN", " 10", "-50.0", " 20", "-50.0", "  9", "$LUNITS", " 70", "2", "  0", "ENDSEC",
			"  0", "SECTION", "  2", "ENTITIES",
			"  0", "LINE", "  8", "0", " 10", "100.0", " 20", "200.0", " 30", "0.0", " 11", "4200.0", " 21", "3000.5", " 31", "0.0",
			"  0", "LWPOLYLINE", "  8", "0", " 90", "3", " 70", "1", " 10", "0.0", " 20", "0.0", " 10", "1000.0", " 20", "0.0", " 10", "1000.0", " 20", "2000.0",
			"  0", "CIRCLE", "  8", "0", " 10", "500.0", " 20", "600.0", " 30", "0.0", " 40", "250.0",
			"  0", "TEXT", " 10", "9.0", " 20", "9.0", " 40", "9.0",
			"  0", "ENDSEC", "  0", "EOF"));

		var file = new DxfFile();
		file.Parse(path);
		// Parse must have read everything before the file is deleted, because the asserts only
		// look at file.entities.
		File.Delete(path);

		// The TEXT entity yields no entry, so three entities come back, in file order.
		Assert.Equal(3, file.entities.Count);
		var line = Assert.IsType<DxfLine>(file.entities[0]);
		Assert.Equal(new Vector3(100f, 200f, 0f), line.start);
		Assert.Equal(new Vector3(4200f, 3000.5f, 0f), line.end);
		var polyline = Assert.IsType<DxfLwPolyline>(file.entities[1]);
		Assert.True(polyline.closed);
		Assert.Equal(new[] { new Vector2(0f, 0f), new Vector2(1000f, 0f), new Vector2(1000f, 2000f) }, polyline.vertices);
		var circle = Assert.IsType<DxfCircle>(file.entities[2]);
		Assert.Equal(new Vector3(500f, 600f, 0f), circle.center);
		Assert.Equal(250f, circle.radius);
	}
}
