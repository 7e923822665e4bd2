/*
 * A stand-in for the Windows INI-file calls: kernel32's GetPrivateProfileString and
 * WritePrivateProfileString, for the program under Mono on Linux (the program's .config maps
 * them here with dllmap). It reads and writes the INI file for real, with the Win32 rules that
 * the callers rely on:
 *  - section and key names match without regard to case; names and values are trimmed of
 *    surrounding blanks; a value in matching quotes loses them; lines starting with ';' are
 *    comments;
 *  - a missing file, section or key gives the default value (trailing blanks dropped);
 *  - the result is cut to size - 1 characters and ends in a null; the return value is the
 *    number of characters copied, without the null;
 *  - a write replaces the key's line, or adds the key at the end of its section, or adds the
 *    section at the end of the file, which it creates if it is missing; it returns non-zero on
 *    success and zero on failure.
 * Only the forms the program calls are here (a section, a key and a value, never null). Unlike
 * Windows, a write also creates the file's folder, which the Windows installer would have made.
 * Strings arrive as UTF-8 (Mono's marshalling of the calls' ANSI strings).
 */
#include <ctype.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

static char *read_all(const char *path, size_t *len)
{
    FILE *f = fopen(path, "rb");
    char *data;
    long n;
    if (!f) return NULL;
    if (fseek(f, 0, SEEK_END) != 0 || (n = ftell(f)) < 0 || fseek(f, 0, SEEK_SET) != 0) {
        fclose(f);
        return NULL;
    }
    data = malloc((size_t)n + 1);
    if (data && fread(data, 1, (size_t)n, f) != (size_t)n) { free(data); data = NULL; }
    fclose(f);
    if (data) { data[n] = '\0'; *len = (size_t)n; }
    return data;
}

/* The trimmed text between *s and *e (e exclusive). */
static void trim(const char **s, const char **e)
{
    while (*s < *e && isspace((unsigned char)**s)) (*s)++;
    while (*e > *s && isspace((unsigned char)(*e)[-1])) (*e)--;
}

static int same_name(const char *s, const char *e, const char *name)
{
    size_t n = strlen(name);
    const char *ns = name, *ne = name + n;
    trim(&ns, &ne);
    return (size_t)(e - s) == (size_t)(ne - ns) && strncasecmp(s, ns, (size_t)(e - s)) == 0;
}

/* One line of the file: [start, end) without its line break; next is the following line. */
struct line { const char *start, *end, *next; };

static int next_line(const char *p, const char *limit, struct line *l)
{
    if (p >= limit) return 0;
    l->start = p;
    while (p < limit && *p != '\n') p++;
    l->next = p < limit ? p + 1 : p;
    if (p > l->start && p[-1] == '\r') p--;
    l->end = p;
    return 1;
}

/* A section header: sets the name's bounds and returns 1. */
static int is_section(const struct line *l, const char **s, const char **e)
{
    const char *a = l->start, *b = l->end, *close;
    trim(&a, &b);
    if (a == b || *a != '[') return 0;
    close = memchr(a, ']', (size_t)(b - a));
    if (!close) return 0;
    *s = a + 1;
    *e = close;
    trim(s, e);
    return 1;
}

/* A key line: sets the bounds of the key and of the value and returns 1. */
static int is_key(const struct line *l, const char **ks, const char **ke, const char **vs, const char **ve)
{
    const char *a = l->start, *b = l->end, *eq;
    trim(&a, &b);
    if (a == b || *a == ';') return 0;
    eq = memchr(a, '=', (size_t)(b - a));
    if (!eq) return 0;
    *ks = a; *ke = eq; trim(ks, ke);
    *vs = eq + 1; *ve = b; trim(vs, ve);
    return 1;
}

static int copy_out(const char *s, const char *e, char *buf, int size)
{
    size_t n = (size_t)(e - s);
    if (size <= 0 || !buf) return 0;
    if (n > (size_t)size - 1) n = (size_t)size - 1;
    memcpy(buf, s, n);
    buf[n] = '\0';
    return (int)n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buf, int size, const char *file)
{
    size_t len = 0;
    char *data;
    const char *p, *limit, *ds, *de;
    int in_section = 0;
    struct line l;

    if (size > 0 && buf) buf[0] = '\0';
    if (section && key && file && (data = read_all(file, &len)) != NULL) {
        p = data; limit = data + len;
        while (next_line(p, limit, &l)) {
            const char *s, *e, *vs, *ve;
            p = l.next;
            if (is_section(&l, &s, &e)) { in_section = same_name(s, e, section); continue; }
            if (in_section && is_key(&l, &s, &e, &vs, &ve) && same_name(s, e, key)) {
                int n;
                if (ve - vs >= 2 && (*vs == '"' || *vs == '\'') && ve[-1] == *vs) { vs++; ve--; }
                n = copy_out(vs, ve, buf, size);
                free(data);
                return n;
            }
        }
        free(data);
    }
    if (!def) def = "";
    ds = def; de = def + strlen(def);
    while (de > ds && isspace((unsigned char)de[-1])) de--;
    return copy_out(ds, de, buf, size);
}

static int make_folder(const char *file)
{
    char *dir = strdup(file), *p;
    int ok = 1;
    if (!dir) return 0;
    for (p = dir + 1; *p; p++) {
        if (*p != '/') continue;
        *p = '\0';
        if (mkdir(dir, 0777) != 0 && errno != EEXIST) ok = 0;
        *p = '/';
    }
    free(dir);
    return ok;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    size_t len = 0, tmp_len;
    char *data, *tmp;
    const char *p, *limit, *insert = NULL, *replace_end = NULL;
    int in_section = 0, found_section = 0, add_break = 0;
    struct line l;
    FILE *out;
    int ok;

    if (!section || !key || !value || !file || !make_folder(file)) return 0;
    data = read_all(file, &len);
    if (!data) {
        if (errno != ENOENT) return 0;
        data = calloc(1, 1);
        if (!data) return 0;
        len = 0;
    }
    p = data; limit = data + len;
    while (next_line(p, limit, &l)) {
        const char *s, *e, *vs, *ve;
        p = l.next;
        if (is_section(&l, &s, &e)) {
            if (in_section) break;
            in_section = same_name(s, e, section);
            if (in_section) { found_section = 1; insert = l.next; add_break = l.next == l.end; }
            continue;
        }
        if (!in_section) continue;
        if (is_key(&l, &s, &e, &vs, &ve) && same_name(s, e, key)) {
            insert = l.start;
            replace_end = l.next;
            add_break = 0;
            break;
        }
        /* A new key goes after the section's last line that is not blank. */
        {
            const char *a = l.start, *b = l.end;
            trim(&a, &b);
            if (a != b) { insert = l.next; add_break = l.next == l.end; }
        }
    }

    tmp_len = strlen(file) + 8;
    tmp = malloc(tmp_len);
    if (!tmp) { free(data); return 0; }
    snprintf(tmp, tmp_len, "%s.~new", file);
    out = fopen(tmp, "wb");
    if (!out) { free(data); free(tmp); return 0; }
    if (found_section) {
        fwrite(data, 1, (size_t)(insert - data), out);
        if (add_break) fputs("\r\n", out);
        fprintf(out, "%s=%s\r\n", key, value);
        p = replace_end ? replace_end : insert;
        fwrite(p, 1, (size_t)(limit - p), out);
    } else {
        fwrite(data, 1, len, out);
        if (len > 0 && data[len - 1] != '\n') fputs("\r\n", out);
        fprintf(out, "[%s]\r\n%s=%s\r\n", section, key, value);
    }
    ok = fflush(out) == 0;
    ok = (fclose(out) == 0) && ok;
    ok = ok && rename(tmp, file) == 0;
    if (!ok) unlink(tmp);
    free(tmp);
    free(data);
    return ok ? 1 : 0;
}
