/*
 * Stand-in for the two Windows profile functions of kernel32 that the code imports
 * (GetPrivateProfileString and WritePrivateProfileString), for machines other than Windows.
 * kernel32.targets builds it into libkernel32.so beside each assembly that imports "kernel32".
 * Mono passes the CharSet.Unicode strings as UTF-16; the files are plain INI text. Sections and
 * keys match without regard to case, and '\' is taken as a path separator, as on Windows.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef uint16_t wchar16;

static char *to_utf8(const wchar16 *s)
{
    size_t n = 0, i;
    char *out, *p;
    if (s == NULL)
        return NULL;
    while (s[n])
        n++;
    out = p = malloc(n * 4 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) {
            *p++ = (char)c;
        } else if (c < 0x800) {
            *p++ = (char)(0xC0 | c >> 6);
            *p++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *p++ = (char)(0xE0 | c >> 12);
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        } else {
            *p++ = (char)(0xF0 | c >> 18);
            *p++ = (char)(0x80 | ((c >> 12) & 0x3F));
            *p++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *p++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *p = 0;
    return out;
}

/* Copies UTF-8 text into a UTF-16 buffer of size characters; returns the characters copied. */
static int to_utf16(const char *s, wchar16 *buf, int size)
{
    const unsigned char *p = (const unsigned char *)s;
    int n = 0;
    if (size <= 0)
        return 0;
    while (*p) {
        uint32_t c = *p++;
        if (c >= 0xF0) {
            c = (c & 0x07) << 18 | (p[0] & 0x3F) << 12 | (p[1] & 0x3F) << 6 | (p[2] & 0x3F);
            p += 3;
        } else if (c >= 0xE0) {
            c = (c & 0x0F) << 12 | (p[0] & 0x3F) << 6 | (p[1] & 0x3F);
            p += 2;
        } else if (c >= 0xC0) {
            c = (c & 0x1F) << 6 | (p[0] & 0x3F);
            p += 1;
        }
        if (c >= 0x10000) {
            if (n + 2 > size - 1)
                break;
            c -= 0x10000;
            buf[n++] = (wchar16)(0xD800 + (c >> 10));
            buf[n++] = (wchar16)(0xDC00 + (c & 0x3FF));
        } else {
            if (n + 1 > size - 1)
                break;
            buf[n++] = (wchar16)c;
        }
    }
    buf[n] = 0;
    return n;
}

static char *file_path(const wchar16 *name)
{
    char *path = to_utf8(name), *p;
    for (p = path; p && *p; p++)
        if (*p == '\\')
            *p = '/';
    return path;
}

/* Trims blanks from both ends of [start, end); returns the new start and sets *len. */
static const char *trim(const char *start, const char *end, size_t *len)
{
    while (start < end && (*start == ' ' || *start == '\t'))
        start++;
    while (end > start && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r'))
        end--;
    *len = (size_t)(end - start);
    return start;
}

static int same(const char *s, size_t len, const char *name)
{
    return strlen(name) == len && strncasecmp(s, name, len) == 0;
}

/* The line's section name when it is a "[section]" line, else NULL. */
static const char *section_of(const char *line, const char *end, size_t *len)
{
    const char *s = trim(line, end, len), *close;
    if (*len < 2 || s[0] != '[' || (close = memchr(s, ']', *len)) == NULL)
        return NULL;
    return trim(s + 1, close, len);
}

/* The line's key when it is a "key=value" line, else NULL; *value points past the '='. */
static const char *key_of(const char *line, const char *end, size_t *len, const char **value)
{
    const char *eq = memchr(line, '=', (size_t)(end - line));
    if (eq == NULL)
        return NULL;
    *value = eq + 1;
    return trim(line, eq, len);
}

static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    long size;
    char *text;
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc((size_t)size + 1);
    text[fread(text, 1, (size_t)size, f)] = 0;
    fclose(f);
    return text;
}

int GetPrivateProfileString(const wchar16 *section, const wchar16 *key, const wchar16 *deflt,
                            wchar16 *retVal, int size, const wchar16 *fileName)
{
    char *path = file_path(fileName), *sec = to_utf8(section), *k = to_utf8(key);
    char *text = path ? read_all(path) : NULL, *found = NULL, *line, *end;
    int in_section = 0, n;
    size_t len;
    const char *name, *value;

    for (line = text; line && *line; line = *end ? end + 1 : end) {
        end = strchr(line, '\n');
        if (end == NULL)
            end = line + strlen(line);
        if ((name = section_of(line, end, &len)) != NULL) {
            in_section = sec && same(name, len, sec);
        } else if (in_section && k && (name = key_of(line, end, &len, &value)) != NULL && same(name, len, k)) {
            value = trim(value, end, &len);
            found = strndup(value, len);
            break;
        }
    }
    if (found == NULL) {
        char *d = to_utf8(deflt);
        found = d ? d : strdup("");
    }
    n = to_utf16(found, retVal, size);
    free(found);
    free(text);
    free(k);
    free(sec);
    free(path);
    return n;
}

int WritePrivateProfileString(const wchar16 *section, const wchar16 *key, const wchar16 *value,
                              const wchar16 *fileName)
{
    char *path = file_path(fileName), *sec = to_utf8(section), *k = to_utf8(key), *v = to_utf8(value);
    char *text, *line, *end, *insert = NULL, *replace_end = NULL;
    int in_section = 0, ok = 0;
    size_t len;
    const char *name, *rest;
    FILE *f;

    if (path == NULL || sec == NULL || k == NULL || v == NULL)
        goto done;
    text = read_all(path);
    if (text == NULL)
        text = strdup("");
    for (line = text; *line; line = *end ? end + 1 : end) {
        end = strchr(line, '\n');
        if (end == NULL)
            end = line + strlen(line);
        if ((name = section_of(line, end, &len)) != NULL) {
            if (in_section)
                break;
            in_section = same(name, len, sec);
            if (in_section)
                insert = *end ? end + 1 : end;
        } else if (in_section && (name = key_of(line, end, &len, &rest)) != NULL && same(name, len, k)) {
            insert = line;
            replace_end = *end ? end + 1 : end;
            break;
        } else if (in_section && trim(line, end, &len) && len > 0) {
            insert = *end ? end + 1 : end;
        }
    }
    if ((f = fopen(path, "wb")) != NULL) {
        if (insert == NULL) {
            /* No such section: it is added at the end of the file. */
            size_t tl = strlen(text);
            fputs(text, f);
            if (tl > 0 && text[tl - 1] != '\n')
                fputs("\r\n", f);
            fprintf(f, "[%s]\r\n%s=%s\r\n", sec, k, v);
        } else {
            fwrite(text, 1, (size_t)(insert - text), f);
            if (insert > text && insert[-1] != '\n')
                fputs("\r\n", f);
            fprintf(f, "%s=%s\r\n", k, v);
            fputs(replace_end ? replace_end : insert, f);
        }
        ok = fclose(f) == 0;
    }
    free(text);
done:
    free(v);
    free(k);
    free(sec);
    free(path);
    return ok;
}
