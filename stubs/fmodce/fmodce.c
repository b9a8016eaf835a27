/* Stands in for the FMOD sound library (fmodce.dll, FSOUND_* version-3 API) that 003_FMOD calls; it plays nothing.
   A stream opened on a file (backslashes read as slashes) keeps its length in bytes (the data chunk of a .wav, else
   the file's size), its length in ms (from the WAV header; 0 for other files) and the position last set. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
	unsigned int length, length_ms, position;
} STREAM;

static unsigned int le32(const unsigned char *b)
{
	return b[0] | b[1] << 8 | b[2] << 16 | (unsigned int)b[3] << 24;
}

int FSOUND_Init(int mixrate, int maxsoftwarechannels, int flags)
{
	return 1;
}

void FSOUND_Close(void)
{
}

STREAM *FSOUND_Stream_Open(const char *name, int mode, int offset, int length)
{
	char path[4096], *p;
	unsigned char head[12], fmt[12];
	unsigned int size, byte_rate = 0;
	FILE *f;
	STREAM *s;
	snprintf(path, sizeof path, "%s", name);
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	f = fopen(path, "rb");
	if (f == NULL)
		return NULL;
	s = calloc(1, sizeof *s);
	fseek(f, 0, SEEK_END);
	s->length = ftell(f);
	rewind(f);
	/* RIFF/WAVE: chunks of 4-byte id and 4-byte size; "fmt " holds the byte rate at 8, "data" the samples */
	if (fread(head, 1, 12, f) == 12 && memcmp(head, "RIFF", 4) == 0 && memcmp(head + 8, "WAVE", 4) == 0) {
		while (fread(head, 1, 8, f) == 8) {
			size = le32(head + 4);
			if (memcmp(head, "data", 4) == 0) {
				s->length = size;
				if (byte_rate != 0)
					s->length_ms = (unsigned int)((unsigned long long)size * 1000 / byte_rate);
				break;
			}
			if (memcmp(head, "fmt ", 4) == 0 && size >= 12 && fread(fmt, 1, 12, f) == 12) {
				byte_rate = le32(fmt + 8);
				size -= 12;
			}
			fseek(f, size + (size & 1), SEEK_CUR);
		}
	}
	fclose(f);
	return s;
}

int FSOUND_Stream_Play(int channel, STREAM *s)
{
	if (s == NULL)
		return -1;
	return channel < 0 ? 0 : channel;
}

int FSOUND_Stream_Stop(STREAM *s)
{
	return s != NULL;
}

int FSOUND_Stream_Close(STREAM *s)
{
	free(s);
	return s != NULL;
}

int FSOUND_Stream_GetLength(STREAM *s)
{
	return s ? (int)s->length : 0;
}

int FSOUND_Stream_GetLengthMs(STREAM *s)
{
	return s ? (int)s->length_ms : 0;
}

unsigned int FSOUND_Stream_GetPosition(STREAM *s)
{
	return s ? s->position : 0;
}

int FSOUND_Stream_SetPosition(STREAM *s, unsigned int position)
{
	if (s == NULL || position > s->length)
		return 0;
	s->position = position;
	return 1;
}
