/*
 * Stand-in for shell32's CommandLineToArgvW and kernel32's LocalFree, which BootstrapperCore's
 * Command.GetCommandLineArgs calls and Linux lacks. BootstrapperCore.dll.config maps both DLLs
 * here (Mono's dllmap). Strings are UTF-16, as on Windows, and the rules for quotes, backslashes
 * and white space are Windows' own. The array and its strings are one block that LocalFree frees.
 */
#include <stdint.h>
#include <stdlib.h>

typedef uint16_t wchar16;

static int is_blank(wchar16 c)
{
    return c == ' ' || c == '\t';
}

/* Splits the command line; with argv and text NULL it only counts the arguments and characters. */
static void split(const wchar16 *cmd, wchar16 **argv, wchar16 *text, int *argc, size_t *chars)
{
    const wchar16 *p = cmd;
    *argc = 0;
    *chars = 0;

#define EMIT(c) do { if (text) text[*chars] = (c); ++*chars; } while (0)
#define START() do { if (argv) argv[*argc] = text + *chars; ++*argc; } while (0)

    /* The program name ends at the next quote if it starts with one, else at white space. */
    START();
    if (*p == '"')
    {
        for (++p; *p && *p != '"'; ++p)
            EMIT(*p);
        if (*p)
            ++p;
    }
    else
    {
        for (; *p && !is_blank(*p); ++p)
            EMIT(*p);
    }
    EMIT(0);

    for (;;)
    {
        int quoted = 0;
        while (is_blank(*p))
            ++p;
        if (!*p)
            break;
        START();
        while (*p && (quoted || !is_blank(*p)))
        {
            size_t backslashes = 0;
            while (*p == '\\')
            {
                ++backslashes;
                ++p;
            }
            if (*p == '"')
            {
                /* 2n backslashes and a quote: n backslashes, the quote opens or closes;
                   2n+1: n backslashes and a literal quote. */
                for (; backslashes >= 2; backslashes -= 2)
                    EMIT('\\');
                if (backslashes)
                    EMIT('"');
                else if (quoted && p[1] == '"')
                {
                    EMIT('"');
                    ++p;
                }
                else
                    quoted = !quoted;
                ++p;
            }
            else
            {
                for (; backslashes; --backslashes)
                    EMIT('\\');
                if (*p && (quoted || !is_blank(*p)))
                {
                    EMIT(*p);
                    ++p;
                }
            }
        }
        EMIT(0);
    }
#undef EMIT
#undef START
}

wchar16 **CommandLineToArgvW(const wchar16 *cmd, int *argc)
{
    size_t chars;
    wchar16 **argv;

    split(cmd, NULL, NULL, argc, &chars);
    argv = malloc((*argc + 1) * sizeof(wchar16 *) + chars * sizeof(wchar16));
    if (!argv)
        return NULL;
    split(cmd, argv, (wchar16 *)(argv + *argc + 1), argc, &chars);
    argv[*argc] = NULL;
    return argv;
}

void *LocalFree(void *memory)
{
    free(memory);
    return NULL;
}
