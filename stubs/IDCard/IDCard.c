/*
 * Stand-in for the ID-card scanner and its recognition engine (IDCard.dll), a device that cannot be had
 * here. Built as libIDCard.so beside CSharpDemo.exe; it also answers kernel32's LoadLibrary (mapped onto
 * this library by CSharpDemo.exe.config). Strings are UTF-16, as the demo passes them.
 *
 * InitIDCard is the engine vendor's licence check on the user ID: this stand-in keeps it in force and
 * always refuses it. The rest does plain work: a scan reads the "card", the text file card.txt in the
 * program's folder (one "field name<TAB>value" line a field, UTF-8); saved images are blank files at the
 * paths given; the device's settings, trigger and button state are this library's own state.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define MAX_FIELDS 32
#define MAX_TEXT 256
#define MAX_TYPES 64

typedef uint16_t wchar16;

static char names[MAX_FIELDS][MAX_TEXT];
static char values[MAX_FIELDS][MAX_TEXT];
static int field_count = 0;
static int image_acquired = 0;
static int card_types[MAX_TYPES];
static int card_type_count = 0;
static int light_type = 1, image_type = 1, image_width = 0, image_height = 0;
static int resolution_x = 300, resolution_y = 300;
static int trigger_capture = 0, button_down = 0, grab_signal = 0;

static void program_dir(char *dir, size_t size)
{
    Dl_info info;
    dladdr((void *)program_dir, &info);
    snprintf(dir, size, "%s", info.dli_fname);
    char *slash = strrchr(dir, '/');
    if (slash) *slash = 0; else snprintf(dir, size, ".");
}

/* UTF-8 text into a UTF-16 buffer of size chars, ended with 0. */
static void to_utf16(const char *s, wchar16 *out, int size)
{
    int n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && n < size - 2) {
        uint32_t c;
        if (*p < 0x80) c = *p++;
        else if ((*p & 0xE0) == 0xC0) { c = (*p++ & 0x1F) << 6; c |= *p++ & 0x3F; }
        else if ((*p & 0xF0) == 0xE0) { c = (*p++ & 0x0F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
        else { c = (*p++ & 0x07) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
        if (c >= 0x10000) { c -= 0x10000; out[n++] = 0xD800 | (c >> 10); out[n++] = 0xDC00 | (c & 0x3FF); }
        else out[n++] = (wchar16)c;
    }
    out[n] = 0;
}

/* A UTF-16 path into UTF-8, with Windows' backslash separators as '/'. */
static void path_from_utf16(const wchar16 *s, char *out, size_t size)
{
    size_t n = 0;
    for (; *s && n + 4 < size; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1]) { c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00); s++; }
        if (c == '\\') c = '/';
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

/* Reads the card's fields from a text file; 0 when read, else an error code. */
static int read_card(const char *path)
{
    FILE *f = fopen(path, "r");
    if (!f) return -1;
    char line[2 * MAX_TEXT];
    field_count = 0;
    while (field_count < MAX_FIELDS && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *tab = strchr(line, '\t');
        if (!tab) continue;
        *tab = 0;
        snprintf(names[field_count], MAX_TEXT, "%s", line);
        snprintf(values[field_count], MAX_TEXT, "%s", tab + 1);
        field_count++;
    }
    fclose(f);
    image_acquired = field_count > 0;
    return image_acquired ? 0 : -2;
}

static int write_blank(const wchar16 *file_name)
{
    char path[1024];
    path_from_utf16(file_name, path, sizeof path);
    FILE *f = fopen(path, "wb");
    if (!f) return -1;
    fclose(f);
    return 0;
}

int LoadLibrary(const char *name)
{
    char dir[1024], path[1200];
    program_dir(dir, sizeof dir);
    snprintf(path, sizeof path, "%s/lib%s.so", dir, name);
    return dlopen(path, RTLD_NOW) != NULL;
}

int InitIDCard(const wchar16 *user_id, int type, const wchar16 *directory)
{
    return 1; /* the licence check: the user ID is never accepted */
}

void FreeIDCard(void)
{
    field_count = 0;
    image_acquired = 0;
    card_type_count = 0;
}

int AcquireImage(int card_type)
{
    char dir[1024], path[1200];
    program_dir(dir, sizeof dir);
    snprintf(path, sizeof path, "%s/card.txt", dir);
    grab_signal = 0;
    return read_card(path);
}

int LoadImageToMemory(const wchar16 *file_name, int type)
{
    char path[1024];
    path_from_utf16(file_name, path, sizeof path);
    return read_card(path);
}

int SetIDCardID(int main_id, const int *sub_ids, int sub_count)
{
    card_type_count = 0;
    card_types[card_type_count++] = main_id;
    return 0;
}

int AddIDCardID(int main_id, const int *sub_ids, int sub_count)
{
    if (card_type_count == MAX_TYPES) return -1;
    card_types[card_type_count++] = main_id;
    return 0;
}

/* The recognised card type (the first one asked for), or a failure code when nothing was scanned. */
int RecogIDCard(void)
{
    if (!image_acquired) return -1;
    if (card_type_count == 0) return -2;
    return card_types[0];
}

int RecogIDCardEX(int main_id, int sub_id)
{
    return image_acquired ? main_id : -1;
}

/* Fields are numbered from 1; 3 says there is no such field. */
int GetRecogResult(int index, wchar16 *buffer, int *length)
{
    if (index < 1 || index > field_count) return 3;
    to_utf16(values[index - 1], buffer, *length);
    return 0;
}

int GetFieldName(int index, wchar16 *buffer, int *length)
{
    if (index < 1 || index > field_count) return 3;
    to_utf16(names[index - 1], buffer, *length);
    return 0;
}

/* Business cards: the same fields, numbered from 0, one result each. */
int RecogBusinessCard(int type)
{
    return image_acquired ? 0 : -1;
}

int GetBusinessCardFieldName(int id, wchar16 *buffer, int *length)
{
    if (id < 0 || id >= field_count) return 0;
    to_utf16(names[id], buffer, *length);
    return (int)strlen(names[id]);
}

int GetBusinessCardResultCount(int id)
{
    return id >= 0 && id < field_count && values[id][0] ? 1 : 0;
}

int GetBusinessCardResult(int id, int index, wchar16 *buffer, int *length)
{
    if (id < 0 || id >= field_count || index != 0) return -1;
    to_utf16(values[id], buffer, *length);
    return 0;
}

int SaveImage(const wchar16 *file_name)
{
    return image_acquired ? write_blank(file_name) : -1;
}

int SaveHeadImage(const wchar16 *file_name)
{
    return image_acquired ? write_blank(file_name) : -1;
}

int GetCurrentDevice(wchar16 *name, int length)
{
    to_utf16("IDCard stand-in scanner", name, length);
    return 0;
}

void GetVersionInfo(wchar16 *version, int length)
{
    to_utf16("IDCard stand-in 1.0", version, length);
}

int CheckDeviceOnline(void)
{
    return 1;
}

int SetAcquireImageType(int light, int image)
{
    if ((light != 1 && light != 3) || (image != 1 && image != 2)) return 0;
    light_type = light;
    image_type = image;
    return 1;
}

int SetUserDefinedImageSize(int width, int height)
{
    if (width <= 0 || height <= 0) return 0;
    image_width = width;
    image_height = height;
    return 1;
}

int SetAcquireImageResolution(int x, int y)
{
    if (x < 0 || y < 0) return 0;
    resolution_x = x;
    resolution_y = y;
    return 1;
}

int SetSpecialAttribute(int type, int set)
{
    if (type != 1) return -1;
    trigger_capture = set;
    return 0;
}

int GetButtonDownType(void)
{
    return button_down;
}

int GetGrabSignalType(void)
{
    return trigger_capture ? grab_signal : 0;
}

int GetDeviceSN(wchar16 *sn, int length)
{
    to_utf16("SN0000000001", sn, length);
    return 0;
}
