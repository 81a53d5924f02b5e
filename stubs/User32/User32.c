/*
 * Stand-in for Windows' User32.dll, which has no library under Mono: only GetDC and ReleaseDC,
 * the two calls that GraphicsHelper imports to measure text. Built off Windows into libUser32.so
 * beside the assembly that calls them, where Mono looks for "User32.dll".
 *
 * There is no screen here: GetDC hands back a libgdiplus graphics of a small memory bitmap, the
 * kind of handle that Graphics.FromHdc accepts under Mono, and ReleaseDC frees that graphics.
 */
#include <stddef.h>

#define PIXEL_FORMAT_32BPP_ARGB 0x26200A

extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipDeleteGraphics(void *graphics);

/* The bitmap that stands for the screen, made on first use and kept like the screen is. */
static void *screen;

void *GetDC(void *hwnd)
{
    void *graphics = NULL;
    (void)hwnd;
    if (screen == NULL && GdipCreateBitmapFromScan0(1, 1, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &screen) != 0)
        return NULL;
    if (GdipGetImageGraphicsContext(screen, &graphics) != 0)
        return NULL;
    return graphics;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    return hdc != NULL && GdipDeleteGraphics(hdc) == 0;
}
