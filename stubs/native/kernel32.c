/*
 * Stand-in for KERNEL32.DLL's WritePrivateProfileStringW, which Linux lacks.
 * Calvimex.Install's RegisterPlugins writes FrameMaker's maker.ini APIClients entry through it;
 * Calvimex.Install.dll.config maps KERNEL32.DLL to this library (libkernel32.dll.so).
 * It writes "key=value" into the section of the named ini file, creating the file, the section
 * and the key as needed; a null value deletes the key. Section and key names match without case.
 * The strings come as UTF-16 (wchar_t is 32-bit here, so they are read as uint16_t) and the file
 * is written as UTF-8 text.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* UTF-16 to a new UTF-8 string; NULL stays NULL. */
static char *utf8(const uint16_t *s)
{
    size_t n = 0, i = 0;
    char *out, *p;
    if (s == NULL)
        return NULL;
    while (s[n])
        n++;
    out = p = malloc(n * 3 + 1);
    for (i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

/* Length of s without surrounding blanks, starting at *start. */
static size_t trimmed(const char *s, size_t len, size_t *start)
{
    size_t b = 0;
    while (b < len && (s[b] == ' ' || s[b] == '\t')) b++;
    while (len > b && (s[len - 1] == ' ' || s[len - 1] == '\t' || s[len - 1] == '\r')) len--;
    *start = b;
    return len - b;
}

static int same(const char *s, size_t len, const char *name)
{
    return strlen(name) == len && strncasecmp(s, name, len) == 0;
}

static int write_entry(const char *section, const char *key, const char *value, const char *file)
{
    char *text = NULL, *line, *end;
    long size = 0;
    int in_section = 0, found_section = 0, done = 0, blanks = 0;
    size_t b, n;
    FILE *f = fopen(file, "rb");
    FILE *out;
    char *tmp;

    if (f != NULL) {
        fseek(f, 0, SEEK_END);
        size = ftell(f);
        fseek(f, 0, SEEK_SET);
        text = malloc(size + 1);
        size = (long)fread(text, 1, size, f);
        fclose(f);
    } else {
        text = malloc(1);
    }
    text[size] = 0;

    tmp = malloc(strlen(file) + 5);
    sprintf(tmp, "%s.tmp", file);
    out = fopen(tmp, "wb");
    if (out == NULL) {
        free(text);
        free(tmp);
        return 0;
    }
    /* Blank lines of a section are held back, so that a new key goes after its last entry. */
    for (line = text; *line; line = end) {
        end = strchr(line, '\n');
        end = end ? end + 1 : line + strlen(line);
        n = trimmed(line, end - line - (end[-1] == '\n'), &b);
        if (n == 0 && in_section) {
            blanks++;
            continue;
        }
        if (n >= 2 && line[b] == '[') {
            size_t cb, cn = trimmed(line + b + 1, n - 1 - (line[b + n - 1] == ']'), &cb);
            /* Leaving the section without the key: add it at the section's end. */
            if (in_section && !done && value != NULL) {
                fprintf(out, "%s=%s\n", key, value);
                done = 1;
            }
            in_section = same(line + b + 1 + cb, cn, section);
            found_section |= in_section;
        } else if (in_section && !done) {
            const char *eq = memchr(line + b, '=', n);
            size_t kb, kn = eq ? trimmed(line + b, eq - (line + b), &kb) : 0;
            if (eq && same(line + b + kb, kn, key)) {
                if (value != NULL)
                    fprintf(out, "%s=%s\n", key, value);
                done = 1;
                continue;
            }
        }
        for (; blanks > 0; blanks--)
            fputc('\n', out);
        fwrite(line, 1, end - line, out);
        if (end[-1] != '\n')
            fputc('\n', out);
    }
    if (!done && value != NULL) {
        if (!found_section)
            fprintf(out, "[%s]\n", section);
        fprintf(out, "%s=%s\n", key, value);
    }
    for (; blanks > 0; blanks--)
        fputc('\n', out);
    fclose(out);
    rename(tmp, file);
    free(text);
    free(tmp);
    return 1;
}

int WritePrivateProfileStringW(const uint16_t *lpAppName, const uint16_t *lpKeyName,
                               const uint16_t *lpString, const uint16_t *lpFileName)
{
    char *section = utf8(lpAppName), *key = utf8(lpKeyName), *value = utf8(lpString), *file = utf8(lpFileName);
    int result = 0;
    if (section != NULL && key != NULL && file != NULL)
        result = write_entry(section, key, value, file);
    free(section);
    free(key);
    free(value);
    free(file);
    return result;
}
