/* Stand-in for the two calls that ItemBackgroundPanel imports from Windows' gdi32.dll.
 * Under Mono an HRGN is taken to be a libgdiplus region (Region.FromHrgn clones it), so
 * CreateRoundRectRgn builds a real rounded region with libgdiplus, and DeleteObject frees it.
 * Built by src/WelriTec/WelriTec.csproj and mapped in src/WelriTec/App.config. */
typedef void GpPath;
typedef void GpRegion;

extern int GdipCreatePath(int fillMode, GpPath **path);
extern int GdipAddPathArc(GpPath *path, float x, float y, float w, float h, float start, float sweep);
extern int GdipClosePathFigure(GpPath *path);
extern int GdipCreateRegionPath(GpPath *path, GpRegion **region);
extern int GdipDeletePath(GpPath *path);
extern int GdipDeleteRegion(GpRegion *region);

void *CreateRoundRectRgn(int left, int top, int right, int bottom, int ew, int eh)
{
    GpPath *path = 0;
    GpRegion *region = 0;
    if (GdipCreatePath(0, &path) != 0)
        return 0;
    GdipAddPathArc(path, left, top, ew, eh, 180, 90);
    GdipAddPathArc(path, right - ew, top, ew, eh, 270, 90);
    GdipAddPathArc(path, right - ew, bottom - eh, ew, eh, 0, 90);
    GdipAddPathArc(path, left, bottom - eh, ew, eh, 90, 90);
    GdipClosePathFigure(path);
    GdipCreateRegionPath(path, &region);
    GdipDeletePath(path);
    return region;
}

int DeleteObject(void *handle)
{
    return handle != 0 && GdipDeleteRegion(handle) == 0;
}
