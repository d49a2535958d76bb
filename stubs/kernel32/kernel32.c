/*
 * Stand-in for Windows' kernel32 on Linux, loaded by Mono for [DllImport("kernel32")] as
 * libkernel32.so beside the program. It holds only GetPrivateProfileString, which
 * IETreeNode.IniReadValue calls to read the URL of an Internet Explorer .url shortcut.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
	char *end;
	while (isspace((unsigned char)*s))
		s++;
	end = s + strlen(s);
	while (end > s && isspace((unsigned char)end[-1]))
		*--end = '\0';
	return s;
}

/* Copies the value of key in [section] of the INI file path, or def, into ret (size chars with
 * the closing NUL, the rest cut) and returns the number of chars copied. */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
	char *ret, int size, const char *path)
{
	const char *value = def ? def : "";
	char *line = NULL, *found = NULL;
	size_t cap = 0;
	int in_section = 0, n;
	FILE *f = fopen(path, "r");

	if (f) {
		while (!found && getline(&line, &cap, f) != -1) {
			char *s = trim(line), *eq;
			if (*s == '[') {
				char *close = strchr(s, ']');
				if (close)
					*close = '\0';
				in_section = strcasecmp(trim(s + 1), section) == 0;
			} else if (in_section && (eq = strchr(s, '=')) != NULL) {
				*eq = '\0';
				if (strcasecmp(trim(s), key) == 0)
					found = strdup(trim(eq + 1));
			}
		}
		free(line);
		fclose(f);
	}
	if (found)
		value = found;
	n = (int)strlen(value);
	if (n > size - 1)
		n = size - 1;
	memcpy(ret, value, n);
	ret[n] = '\0';
	free(found);
	return n;
}
