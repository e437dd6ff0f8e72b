/*
 * Stand-in for the two INI calls of Windows' kernel32 that EvnoLix.Config and BeltaTia.Utils
 * make, built as libkernel32.so so that Mono's DllImport("kernel32") finds it off Windows.
 * An INI file is "[section]" lines and "key=value" lines; sections and keys match without
 * regard to case.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

/* Trims s in place and returns its first non-blank character. */
static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s)) s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

/* If line is "[name]", copies the name to out and returns 1. */
static int section_of(const char *line, char *out, size_t size)
{
    char buf[1024];
    char *s, *close;
    snprintf(buf, sizeof buf, "%s", line);
    s = trim(buf);
    if (*s != '[' || !(close = strchr(s, ']'))) return 0;
    *close = '\0';
    snprintf(out, size, "%s", trim(s + 1));
    return 1;
}

/* If line is "key=value" with the given key, returns the start of the value in line. */
static char *value_of(char *line, const char *key)
{
    char name[1024];
    char *eq = strchr(line, '=');
    if (!eq || (size_t)(eq - line) >= sizeof name) return NULL;
    memcpy(name, line, eq - line);
    name[eq - line] = '\0';
    return strcasecmp(trim(name), key) == 0 ? eq + 1 : NULL;
}

int GetPrivateProfileString(const char *app_name, const char *key_name, const char *def_value,
                            char *ret_value, int size, const char *file_name)
{
    char line[4096], section[1024];
    const char *found = def_value ? def_value : "";
    char *value = NULL;
    int in_section = 0;
    FILE *f;
    size_t n;

    if (size <= 0) return 0;
    if ((f = fopen(file_name, "r")) != NULL)
    {
        while (!value && fgets(line, sizeof line, f))
        {
            if (section_of(line, section, sizeof section))
                in_section = strcasecmp(section, app_name) == 0;
            else if (in_section && (value = value_of(line, key_name)) != NULL)
                found = value = trim(value);
        }
        fclose(f);
    }
    n = strlen(found);
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(ret_value, found, n);
    ret_value[n] = '\0';
    return (int)n;
}

int WritePrivateProfileString(const char *app_name, const char *key_name, const char *value,
                              const char *file_name)
{
    char line[4096], section[1024];
    char *text = NULL;
    size_t length = 0;
    int in_section = 0, seen_section = 0, done = 0;
    FILE *in = fopen(file_name, "r"), *out;

    /* The whole file is rebuilt in memory, then written back. */
    FILE *mem = open_memstream(&text, &length);
    if (!mem) { if (in) fclose(in); return 0; }
    while (in && fgets(line, sizeof line, in))
    {
        if (section_of(line, section, sizeof section))
        {
            if (in_section && !done)
            {
                fprintf(mem, "%s=%s\n", key_name, value);
                done = 1;
            }
            in_section = strcasecmp(section, app_name) == 0;
            seen_section |= in_section;
        }
        else if (in_section && !done && value_of(line, key_name))
        {
            fprintf(mem, "%s=%s\n", key_name, value);
            done = 1;
            continue;
        }
        fputs(line, mem);
        if (line[strlen(line) - 1] != '\n') fputc('\n', mem);
    }
    if (in) fclose(in);
    if (!done)
    {
        if (!seen_section) fprintf(mem, "[%s]\n", app_name);
        fprintf(mem, "%s=%s\n", key_name, value);
    }
    fclose(mem);

    out = fopen(file_name, "w");
    if (out)
    {
        fwrite(text, 1, length, out);
        fclose(out);
    }
    free(text);
    return out != NULL;
}
