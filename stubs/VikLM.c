/*
 * Stand-in for VikLM.dll, the native licence library that Crypto calls and that can't be had here.
 * It holds only the two functions Crypto.cs imports. It verifies no licence: viklm_decrypt always
 * refuses, so Crypto.IsValid answers "verify fail." for every key.
 * Built by Crypto.csproj into libVikLM.so, where Mono finds it for DllImport("VikLM.dll").
 */

#define DIGEST_SIZE 20
#define ERROR_CANNOT_VERIFY -1

static unsigned int mix(unsigned int hash, const char *text)
{
    /* FNV-1a over the bytes of the string. */
    for (; *text; text++) {
        hash ^= (unsigned char)*text;
        hash *= 16777619u;
    }
    return hash;
}

/* Writes a 20-byte digest of license and guid to out; returns 0. */
int viklm_get_hash(const char *license, const char *guid, unsigned char *out)
{
    unsigned int hash = mix(2166136261u, license);
    int i;

    hash = mix(hash ^ 0xFFu, guid);
    for (i = 0; i < DIGEST_SIZE; i++) {
        hash ^= (unsigned int)i;
        hash *= 16777619u;
        out[i] = (unsigned char)(hash >> 24);
    }
    /* The first byte is never zero, so the untouched buffer of a refused decrypt never matches. */
    out[0] |= 1;
    return 0;
}

/* Can verify no licence: leaves out as it is and returns an error code. */
int viklm_decrypt(const char *license, const char *pubkey, unsigned char *out)
{
    (void)license;
    (void)pubkey;
    (void)out;
    return ERROR_CANNOT_VERIFY;
}
