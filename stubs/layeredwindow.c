/*
 * Stand-in for the Win32 user32/gdi32 layered-window calls that LayeredForm makes through
 * NativeMethods (GetAsyncKeyState, GetDC, ReleaseDC, UpdateLayeredWindow, CreateCompatibleDC,
 * DeleteDC, SelectObject, DeleteObject), so the gadget can run under Mono on X11.
 * It is not part of the product: App.config maps user32.dll and gdi32.dll to it on non-Windows
 * systems, and CalendarGadget.csproj builds it there.
 *
 * Device contexts are small heap structs that only remember the selected object. Under Mono,
 * Bitmap.GetHbitmap hands out a libgdiplus GpBitmap*, so that is what gets selected and deleted.
 * UpdateLayeredWindow draws the selected bitmap into an X child window of the form's window
 * (Mono's Form.Handle is the X window id). Xvfb has no compositing, so each pixel is blended
 * over black. The child has an empty input shape, so clicks go through to the form.
 */
#include <stdint.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/shape.h>

typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t cx, cy; } SIZE;
typedef struct { uint8_t BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat; } BLENDFUNCTION;
typedef struct { void *selected; } DC;

/* From libgdiplus (GpStatus is an int enum, ARGB a 32-bit value). */
extern int GdipBitmapGetPixel(void *bitmap, int x, int y, uint32_t *argb);
extern int GdipDisposeImage(void *image);

/* One X child window per form window, created on first use and reused after that. */
typedef struct Layer { Window parent, child; struct Layer *next; } Layer;

static Display *display;
static Layer *layers;

/* Virtual key 1 (the left mouse button, the only key LayeredForm asks about) is read from the
 * X pointer's button 1; the high bit is set while it is down. Other keys read as up. */
short GetAsyncKeyState(int vKey)
{
    Window root, child;
    int rootX, rootY, x, y;
    unsigned int mask = 0;
    if (vKey != 1) return 0;
    if (!display && !(display = XOpenDisplay(NULL))) return 0;
    XQueryPointer(display, DefaultRootWindow(display), &root, &child, &rootX, &rootY, &x, &y, &mask);
    return (mask & Button1Mask) ? (short)0x8000 : 0;
}

void *GetDC(void *hWnd) { (void)hWnd; return calloc(1, sizeof(DC)); }

int ReleaseDC(void *hWnd, void *hDC) { (void)hWnd; free(hDC); return 1; }

void *CreateCompatibleDC(void *hDC) { (void)hDC; return calloc(1, sizeof(DC)); }

int DeleteDC(void *hDC) { if (!hDC) return 0; free(hDC); return 1; }

void *SelectObject(void *hDC, void *hObject)
{
    DC *dc = hDC;
    void *previous;
    if (!dc) return NULL;
    previous = dc->selected;
    dc->selected = hObject;
    return previous;
}

/* The only objects LayeredForm deletes are the bitmaps from GetHbitmap: libgdiplus clones. */
int DeleteObject(void *hObject)
{
    if (!hObject) return 0;
    return GdipDisposeImage(hObject) == 0;
}

/* Puts an 8-bit channel value where the visual's mask says it goes. */
static unsigned long to_channel(unsigned value, unsigned long mask)
{
    int shift = 0;
    if (!mask) return 0;
    while (!(mask & 1)) { mask >>= 1; shift++; }
    return ((value * mask + 127) / 255) << shift;
}

static Window layer_for(Window parent, int width, int height)
{
    Layer *layer;
    for (layer = layers; layer; layer = layer->next) {
        if (layer->parent == parent) {
            XResizeWindow(display, layer->child, width, height);
            return layer->child;
        }
    }
    layer = malloc(sizeof(Layer));
    if (!layer) return None;
    layer->parent = parent;
    layer->child = XCreateSimpleWindow(display, parent, 0, 0, width, height, 0, 0, 0);
    /* An empty input region: the pointer sees straight through to the form underneath. */
    XShapeCombineRectangles(display, layer->child, ShapeInput, 0, 0, NULL, 0, ShapeSet, Unsorted);
    layer->next = layers;
    layers = layer;
    return layer->child;
}

int UpdateLayeredWindow(void *hwnd, void *hdcDst, POINT *pptDst, SIZE *psize, void *hdcSrc,
                        POINT *pptSrc, uint32_t crKey, BLENDFUNCTION *pblend, int dwFlags)
{
    DC *src = hdcSrc;
    XWindowAttributes attrs;
    XImage *image;
    Pixmap pixmap;
    GC gc;
    Window child;
    int width, height, x, y, sx = 0, sy = 0;
    unsigned constant = pblend ? pblend->SourceConstantAlpha : 255;
    (void)hdcDst; (void)pptDst; (void)crKey; (void)dwFlags;

    if (!hwnd || !psize || !src || !src->selected) return 0;
    width = psize->cx;
    height = psize->cy;
    if (width <= 0 || height <= 0) return 0;
    if (pptSrc) { sx = pptSrc->x; sy = pptSrc->y; }
    if (!display && !(display = XOpenDisplay(NULL))) return 0;
    if (!XGetWindowAttributes(display, (Window)(uintptr_t)hwnd, &attrs)) return 0;

    image = XCreateImage(display, attrs.visual, attrs.depth, ZPixmap, 0, NULL, width, height, 32, 0);
    if (!image) return 0;
    image->data = malloc((size_t)image->bytes_per_line * height);
    if (!image->data) { XDestroyImage(image); return 0; }

    for (y = 0; y < height; y++) {
        for (x = 0; x < width; x++) {
            uint32_t argb = 0; /* pixels outside the bitmap stay transparent, so black */
            unsigned alpha;
            GdipBitmapGetPixel(src->selected, sx + x, sy + y, &argb);
            alpha = ((argb >> 24) * constant + 127) / 255;
            XPutPixel(image, x, y,
                      to_channel((((argb >> 16) & 0xff) * alpha + 127) / 255, image->red_mask) |
                      to_channel((((argb >> 8) & 0xff) * alpha + 127) / 255, image->green_mask) |
                      to_channel(((argb & 0xff) * alpha + 127) / 255, image->blue_mask));
        }
    }

    child = layer_for((Window)(uintptr_t)hwnd, width, height);
    if (child == None) { XDestroyImage(image); return 0; }
    pixmap = XCreatePixmap(display, child, width, height, attrs.depth);
    gc = XCreateGC(display, pixmap, 0, NULL);
    XPutImage(display, pixmap, gc, image, 0, 0, 0, 0, width, height);
    XFreeGC(display, gc);
    XDestroyImage(image);
    /* The window keeps its background pixmap after we let go of our id for it. */
    XSetWindowBackgroundPixmap(display, child, pixmap);
    XFreePixmap(display, pixmap);
    XMapRaised(display, child);
    XClearWindow(display, child);
    /* Synced, so the picture is on screen when the call returns. */
    XSync(display, False);
    return 1;
}
