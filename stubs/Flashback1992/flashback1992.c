/*
 * Stand-in for the game's native engine, the library `Flashback1992` that src/Flashback1992Game.cs
 * calls through DllImport. It is a plain stand-in, not the engine: it exports the functions the
 * scripts call, keeps what it is told and answers from it, runs a plain frame at each render
 * event and draws a plain picture into the texture it was given. What the engine's game logic
 * would do (send a command, a HUD text, a cutscene text, start a dialog or a cutscene, move the
 * player, give an item, save) the host asks for through the control port StandInEngine().
 *
 * Numbers follow the enums of Flashback1992Game.cs: GameState, gameKeys, MenuStartItems,
 * ConfigItem, ContinueAbortItem and UnityCommands. C# bool is a 4-byte int here.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* GameState */
enum { ST_GAME, ST_INVENTORY, ST_CONFIG_PANEL, ST_STORY_TEXTS, ST_CUTSCENE, ST_CONTINUE_ABORT,
       ST_GAME_OVER, ST_SCORE, ST_MENU, ST_REWIND, ST_COUNT };
/* gameKeys; the C# key table holds 20 entries */
enum { K_LEFT, K_RIGHT, K_UP, K_DOWN, K_BACKSPACE, K_SHIFT, K_ESCAPE, K_SPACE, K_ENTER, KEY_COUNT = 20 };
/* MenuStartItems */
enum { MENU_START, MENU_SKILL, MENU_LEVEL, MENU_INFO, MENU_QUIT, MENU_CONTINUE };
/* ConfigItem and ContinueAbortItem */
enum { CONFIG_NONE, CONFIG_RESUME, CONFIG_SAVE, CONFIG_ABORT };
enum { CA_NONE, CA_CONTINUE, CA_QUIT };
/* UnityCommands used by the stand-in itself */
enum { CMD_APPLICATION_QUIT = 3, CMD_SAVEGAME = 4, CMD_CHANGELEVEL = 6 };

#define START_X 32
#define START_Y 142
#define START_ROOM 1
#define START_LIFE 4
#define PLAYER_SPEED 2
#define CUTSCENE_FRAMES 60 /* engine frames a cutscene lasts */
#define MAX_ITEMS 16
#define ITEM_PGE_BASE 100  /* inventory item i is PGE 100 + i */
#define ENEMY_PGE 50       /* the enemy of `enemy 1`, in the player's room */
#define SAVE_MAX 256
#define SAVE_VERSION 1
#define ICON_SIZE 64
#define ROOM_COLLISION_SIZE 112

typedef void (*CommandCallback)(int code, int value);
typedef char *(*LocalizerCallback)(const char *key, int type, int hasValue, int value);
typedef void (*CineTextCallback)(int key, int x, int y, int color);
typedef void (*RenderEventFunc)(int eventId);

typedef struct
{
    char name[32];
    int life;
} Item;

typedef struct
{
    int state, return_state; /* return_state: where a cutscene or dialog goes back to */
    int level, difficulty;
    int menu_page, menu_selection, menu_pending;
    int config_item, continue_abort_item;
    int rewind_enabled, rewind_value, rewind_max, rewind_used;
    unsigned int rewind_remaining;
    int god, white_tee, disabled_cutscenes, no_hit_after_fall;
    int cutscene_id, cutscene_speed, cutscene_countdown;
    int dialog_id, yield_sync, cine_locked;
    int x, y, room, life, facing, on_lift, player_state;
    int over_type, over_icon, over_id;
    Item items[MAX_ITEMS];
    int item_count, selected;
    int enemy;
    int keys[KEY_COUNT], prev_keys[KEY_COUNT];
    unsigned char save[SAVE_MAX]; /* the last save made */
    int save_size, save_id;
    unsigned char loaded[SAVE_MAX]; /* the buffer given by SetSaveBuffer */
    int loaded_size;
    unsigned char *texture;
    int tex_w, tex_h;
    int language;
    char data_path[512];
    float time;
    int frames;
    CommandCallback on_command;
    LocalizerCallback on_localize;
    CineTextCallback on_cine_text;
} Engine;

/* The state right after the library is loaded; `reset` goes back to it, callbacks and texture
 * cleared (the host sets them again, as Flashback1992Game.Start does). */
#define ENGINE_AFTER_LOAD { .state = ST_MENU, .return_state = ST_GAME, .difficulty = 1, \
    .rewind_remaining = 600, .cutscene_id = -1, .cutscene_speed = 15, .dialog_id = -1, \
    .x = START_X, .y = START_Y, .room = START_ROOM, .life = START_LIFE, .facing = 1, \
    .selected = -1, .save_id = -1, .language = 1 }

static Engine e = ENGINE_AFTER_LOAD;

/* ---- helpers ---- */

static void send_command(int code, int value)
{
    if (e.on_command)
        e.on_command(code, value);
}

static void set_state(int state)
{
    if (state < 0 || state >= ST_COUNT || state == e.state)
        return;
    if ((state == ST_CUTSCENE || state == ST_STORY_TEXTS) &&
        e.state != ST_CUTSCENE && e.state != ST_STORY_TEXTS)
        e.return_state = e.state;
    if (state == ST_CUTSCENE)
        e.cutscene_countdown = CUTSCENE_FRAMES;
    if (state == ST_REWIND)
    {
        e.rewind_max = (int)e.rewind_remaining;
        e.rewind_value = e.rewind_max;
    }
    e.state = state;
}

static void place_player_at_start(void)
{
    e.x = START_X;
    e.y = START_Y;
    e.room = START_ROOM;
    e.life = START_LIFE;
    e.facing = 1;
}

static void start_play(int level, int difficulty)
{
    e.level = level;
    e.difficulty = difficulty;
    place_player_at_start();
    set_state(ST_GAME);
}

static void change_level(int level)
{
    e.level = level;
    place_player_at_start();
    send_command(CMD_CHANGELEVEL, level);
}

/* Save layout: 0 version, 1 level, 2 difficulty, 3 room, 4-5 x, 6-7 y (little endian). */
static void make_save(void)
{
    unsigned char *s = e.save;
    s[0] = SAVE_VERSION;
    s[1] = (unsigned char)e.level;
    s[2] = (unsigned char)e.difficulty;
    s[3] = (unsigned char)e.room;
    s[4] = (unsigned char)(e.x & 0xff);
    s[5] = (unsigned char)((e.x >> 8) & 0xff);
    s[6] = (unsigned char)(e.y & 0xff);
    s[7] = (unsigned char)((e.y >> 8) & 0xff);
    e.save_size = 8;
    e.save_id++;
    send_command(CMD_SAVEGAME, e.save_id);
}

static void continue_from_loaded(void)
{
    const unsigned char *s = e.loaded;
    if (e.loaded_size < 3)
    {
        start_play(e.level, e.difficulty);
        return;
    }
    start_play(s[1], s[2]);
    if (e.loaded_size >= 8)
    {
        e.room = s[3];
        e.x = s[4] | (s[5] << 8);
        e.y = s[6] | (s[7] << 8);
    }
}

static int pressed(int key)
{
    return e.keys[key] && !e.prev_keys[key];
}

static int clamp(int v, int lo, int hi)
{
    return v < lo ? lo : (v > hi ? hi : v);
}

static int item_index_of_pge(int pge)
{
    int i = pge - ITEM_PGE_BASE;
    return (i >= 0 && i < e.item_count) ? i : -1;
}

static int find_item(const char *name, int life, int match_life)
{
    for (int i = 0; i < e.item_count; i++)
        if (strcmp(e.items[i].name, name) == 0 && (!match_life || e.items[i].life == life))
            return i;
    return -1;
}

/* ---- the frame ---- */

static void apply_choices(void)
{
    if (e.menu_pending)
    {
        /* a menu choice is applied if the menu is up, else dropped */
        e.menu_pending = 0;
        if (e.state == ST_MENU)
        {
            if (e.menu_selection == MENU_START)
                start_play(e.level, e.difficulty);
            else if (e.menu_selection == MENU_CONTINUE)
                continue_from_loaded();
            else if (e.menu_selection == MENU_QUIT)
                send_command(CMD_APPLICATION_QUIT, 0);
        }
    }
    if (e.config_item != CONFIG_NONE)
    {
        if (e.state == ST_CONFIG_PANEL)
        {
            if (e.config_item == CONFIG_RESUME)
                set_state(ST_GAME);
            else if (e.config_item == CONFIG_SAVE)
                make_save();
            else if (e.config_item == CONFIG_ABORT)
                set_state(ST_MENU);
        }
        e.config_item = CONFIG_NONE;
    }
    if (e.continue_abort_item != CA_NONE)
    {
        if (e.state == ST_CONTINUE_ABORT)
        {
            if (e.continue_abort_item == CA_CONTINUE)
            {
                e.life = START_LIFE;
                set_state(ST_GAME);
            }
            else if (e.continue_abort_item == CA_QUIT)
                set_state(ST_MENU);
        }
        e.continue_abort_item = CA_NONE;
    }
}

static void run_state(void)
{
    if (e.state == ST_GAME)
    {
        if (e.keys[K_LEFT])
        {
            e.x -= PLAYER_SPEED;
            e.facing = -1;
        }
        if (e.keys[K_RIGHT])
        {
            e.x += PLAYER_SPEED;
            e.facing = 1;
        }
        if (e.keys[K_UP])
            e.y -= PLAYER_SPEED;
        if (e.keys[K_DOWN])
            e.y += PLAYER_SPEED;
        e.x = clamp(e.x, 0, 255);
        e.y = clamp(e.y, 0, 223);
        if (pressed(K_ESCAPE))
            set_state(ST_CONFIG_PANEL); /* the pause panel */
    }
    else if (e.state == ST_REWIND)
    {
        if (e.keys[K_LEFT] && e.rewind_value > 0)
        {
            e.rewind_value--;
            e.rewind_used = 1;
        }
        if (e.keys[K_RIGHT] && e.rewind_value < e.rewind_max)
            e.rewind_value++;
        if (pressed(K_SHIFT))
        {
            /* resume from here: the frames gone back are spent */
            unsigned int spent = (unsigned int)(e.rewind_max - e.rewind_value);
            e.rewind_remaining = spent < e.rewind_remaining ? e.rewind_remaining - spent : 0;
            set_state(ST_GAME);
        }
        else if (pressed(K_ESCAPE))
            set_state(ST_GAME);
    }
    else if (e.state == ST_CUTSCENE)
    {
        if (--e.cutscene_countdown <= 0 || pressed(K_ESCAPE))
            set_state(e.return_state);
    }
    else if (e.state == ST_STORY_TEXTS)
    {
        if (e.dialog_id < 0) /* SetDialogText(-1): the dialog is over */
            set_state(e.return_state);
    }
}

static void draw_frame(void)
{
    /* RGB per GameState */
    static const unsigned char colours[ST_COUNT][3] = {
        { 32, 64, 32 }, { 64, 48, 16 }, { 48, 48, 64 }, { 16, 16, 48 }, { 0, 0, 0 },
        { 64, 0, 0 }, { 96, 0, 0 }, { 0, 48, 64 }, { 16, 16, 96 }, { 64, 64, 64 } };
    if (!e.texture || e.tex_w <= 0 || e.tex_h <= 0)
        return;
    const unsigned char *c = colours[e.state];
    for (int i = 0; i < e.tex_w * e.tex_h; i++)
    {
        unsigned char *p = e.texture + i * 4;
        p[0] = c[0];
        p[1] = c[1];
        p[2] = c[2];
        p[3] = 255;
    }
    if (e.state != ST_GAME && e.state != ST_INVENTORY && e.state != ST_REWIND)
        return;
    /* the player: 8x16, feet at (x, y) */
    unsigned char shade = e.white_tee ? 255 : 200;
    for (int py = e.y - 15; py <= e.y; py++)
        for (int px = e.x - 4; px < e.x + 4; px++)
        {
            if (px < 0 || py < 0 || px >= e.tex_w || py >= e.tex_h)
                continue;
            unsigned char *p = e.texture + (py * e.tex_w + px) * 4;
            p[0] = shade;
            p[1] = shade;
            p[2] = e.white_tee ? 255 : 64;
            p[3] = 255;
        }
}

static void render_event(int eventId)
{
    (void)eventId;
    apply_choices();
    run_state();
    memcpy(e.prev_keys, e.keys, sizeof e.keys);
    e.frames++;
    draw_frame();
}

/* ---- setup and callbacks ---- */

void initCommandCallback(CommandCallback cb) { e.on_command = cb; }
void initLocalizerCallback(LocalizerCallback cb) { e.on_localize = cb; }
void initCineDisplayTextCallback(CineTextCallback cb) { e.on_cine_text = cb; }

void resetCallbacks(void)
{
    e.on_command = NULL;
    e.on_localize = NULL;
    e.on_cine_text = NULL;
}

void SetTimeFromUnity(float t) { e.time = t; }

void setGameDataPath(const char *path)
{
    snprintf(e.data_path, sizeof e.data_path, "%s", path ? path : "");
}

void SetTextureFromUnity(void *texture, int w, int h)
{
    e.texture = texture;
    e.tex_w = w;
    e.tex_h = h;
}

RenderEventFunc GetRenderEventFunc(void) { return render_event; }

int InitGame(void)
{
    if (e.data_path[0] == '\0')
        return 1;
    if (!e.texture)
        return 2;
    e.state = ST_MENU;
    e.menu_page = 0;
    e.menu_pending = 0;
    return 0;
}

void setGameLanguage(int lang) { e.language = lang; }

/* ---- state ---- */

void SendKey(int key, int isPressed)
{
    if (key >= 0 && key < KEY_COUNT)
        e.keys[key] = isPressed != 0;
}

void SetGameState(int state) { set_state(state); }
int GetGameState(int unused) { (void)unused; return e.state; }
void SetMenuPage(int page) { e.menu_page = page; }

void SetMenuSelection(int selection)
{
    e.menu_selection = selection;
    e.menu_pending = 1;
}

void SetConfigPanelItem(int index) { e.config_item = index; }
void SetContinueAbortItem(int index) { e.continue_abort_item = index; }
void SetGameLevel(int level) { e.level = level; }
int GetGameLevel(void) { return e.level; }
void SetGameDifficulty(int difficulty) { e.difficulty = difficulty; }
int GetGameDifficulty(void) { return e.difficulty; }
void ForceChangeLevel(int level) { change_level(level); }

void InitNewGame(void)
{
    e.item_count = 0;
    e.selected = -1;
    e.rewind_used = 0;
    place_player_at_start();
}

void SetGodMode(int mode) { e.god = mode != 0; }
void SetWhiteTeeShirt(int white) { e.white_tee = white != 0; }
void SetNoHitAfterFallMode(int enable) { e.no_hit_after_fall = enable != 0; }
void EnableDisabledCutscenes(int enable) { e.disabled_cutscenes = enable != 0; }

/* rewind */
void EnableRewindMode(int enable) { e.rewind_enabled = enable != 0; }
int GetRewindValue(void) { return e.rewind_value; }
int GetRewindMax(void) { return e.rewind_max; }
unsigned int GetRewindRemainingFrames(void) { return e.rewind_remaining; }
void SetRewindRemainingFrames(unsigned int frames) { e.rewind_remaining = frames; }
int RewindHasBeenUsed(void) { return e.rewind_used; }

/* cutscenes, dialogs, cutscene texts */
int GetCurrentCutsceneID(void) { return e.cutscene_id; }
void SetCutsceneSpeed(int speed) { e.cutscene_speed = speed; }

void PreviewCutscene(unsigned int id)
{
    e.cutscene_id = (int)id;
    set_state(ST_CUTSCENE);
    e.cutscene_countdown = CUTSCENE_FRAMES;
}

int GetDialogText(void) { return e.dialog_id; }
void SetDialogText(int val) { e.dialog_id = val; }
int GetYieldSync(void) { return e.yield_sync; }
int IsCineTextLocked(void) { return e.cine_locked; }

/* saves */
int GetLastSaveID(void) { return e.save_id; }

int GetSaveBuffer(int id, unsigned char **buffer, int *size)
{
    int ok = e.save_id >= 0 && id == e.save_id;
    *buffer = ok ? e.save : NULL;
    *size = ok ? e.save_size : 0;
    return ok;
}

void SetSaveBuffer(const unsigned char *buffer, int size)
{
    e.loaded_size = clamp(size, 0, SAVE_MAX);
    if (buffer && e.loaded_size > 0)
        memcpy(e.loaded, buffer, (size_t)e.loaded_size);
}

/* ---- the player, PGEs and the inventory ---- */

void GetPlayerLocation(int *x, int *y, int *room, int *animseq, int *animNumber, int *state,
                       int *life, int *facingDir)
{
    *x = e.x;
    *y = e.y;
    *room = e.room;
    *animseq = e.selected >= 0 ? ITEM_PGE_BASE + e.selected : -1; /* read as the inventory PGE */
    *animNumber = 0;
    *state = e.player_state;
    *life = e.life;
    *facingDir = e.facing;
}

int GetPlayerPgeOver(int *pgeType, int *pgeIcon, int *pgeId)
{
    *pgeType = e.over_type;
    *pgeIcon = e.over_icon;
    *pgeId = e.over_id;
    return e.over_type != 0;
}

int GetPlayerIsOnLift(void) { return e.on_lift; }
int IsEnnemyInScreen(void) { return e.enemy; }

int GetEnemyObjectInRoom(int room, int **buffer)
{
    static int list[1] = { ENEMY_PGE };
    *buffer = list;
    return (e.enemy && room == e.room) ? 1 : 0;
}

/* PGE 0 is the player, 100 + i inventory item i; the rest is derived from the id. */
static int pge_life(int id)
{
    int i = item_index_of_pge(id);
    if (id == 0)
        return e.life;
    if (i >= 0)
        return e.items[i].life;
    return id > 0 ? id % 10 + 1 : 0;
}

const char *GetPgeName(int id)
{
    static char name[32];
    int i = item_index_of_pge(id);
    if (i >= 0)
        return e.items[i].name;
    if (id == 0)
        return "PLAYER";
    if (id < 0 || id >= ITEM_PGE_BASE)
        return "";
    snprintf(name, sizeof name, "PGE%d", id);
    return name;
}

int GetPgeLife(int id) { return pge_life(id); }

void GetPgeLocation(int id, int *x, int *y, int *room, int *pge_type, int *state, int *life,
                    int *facingDir, int *icon, int *colsize)
{
    int player = id == 0;
    *x = player ? e.x : (id * 37) % 256;
    *y = player ? e.y : (id * 53) % 224;
    *room = (player || id == ENEMY_PGE) ? e.room : id % 64;
    *pge_type = player ? 0 : id % 8;
    *state = 0;
    *life = pge_life(id);
    *facingDir = player ? e.facing : 1;
    *icon = id % 32;
    *colsize = 1 + id % 3;
}

/* The object the control port's "over" line set is over the player (pge 0); none when its type is 0. */
int GetObjectTypeListOverPge(int pge, int **buffer)
{
    static int list[1];
    list[0] = e.over_type;
    *buffer = list;
    return pge == 0 && e.over_type != 0 ? 1 : 0;
}

int GetRoomCollision(int roomId, unsigned char **buffer)
{
    static unsigned char cells[ROOM_COLLISION_SIZE];
    if (roomId < 0)
    {
        *buffer = NULL;
        return 0;
    }
    /* 16 x 7 cells: a solid floor row and a few blocks placed by the room id */
    for (int i = 0; i < ROOM_COLLISION_SIZE; i++)
        cells[i] = (i >= 96 || (i * 7 + roomId * 13) % 23 == 0) ? 1 : 0;
    *buffer = cells;
    return 1;
}

unsigned char *GetIconBuffer(int id, int useXbr)
{
    /* 64x64 ARGB: a colour from the id with a dark border */
    static unsigned char icon[ICON_SIZE * ICON_SIZE * 4];
    (void)useXbr;
    for (int py = 0; py < ICON_SIZE; py++)
        for (int px = 0; px < ICON_SIZE; px++)
        {
            unsigned char *p = icon + (py * ICON_SIZE + px) * 4;
            int border = px < 2 || py < 2 || px >= ICON_SIZE - 2 || py >= ICON_SIZE - 2;
            p[0] = 255;
            p[1] = border ? 0 : (unsigned char)(id * 53);
            p[2] = border ? 0 : (unsigned char)(id * 97);
            p[3] = border ? 0 : (unsigned char)(id * 151);
        }
    return icon;
}

int HasItemInInventory(const char *name) { return name && find_item(name, 0, 0) >= 0; }

int GetInventoryPgeId(const char *name)
{
    int i = name ? find_item(name, 0, 0) : -1;
    return i >= 0 ? ITEM_PGE_BASE + i : -1;
}

int GetItemInInventoryWithLife(const char *name, int life)
{
    int i = name ? find_item(name, life, 1) : -1;
    return i >= 0 ? ITEM_PGE_BASE + i : -1;
}

void SelectInventoryItem(int pgeId)
{
    int i = item_index_of_pge(pgeId);
    if (i >= 0)
        e.selected = i;
}

void SelectInventoryId(int index)
{
    if (index >= 0 && index < e.item_count)
        e.selected = index;
}

/* ---- the control port ---- */

static int reply(char *answer, int size, int rc, const char *fmt, ...)
{
    va_list args;
    if (!answer || size <= 0)
        return rc;
    va_start(args, fmt);
    int n = vsnprintf(answer, (size_t)size, fmt, args);
    va_end(args);
    return (rc == 0 && n >= size) ? 2 : rc; /* 2: the answer was cut to fit */
}

static int parse_int(const char *s, int *v)
{
    char *end;
    if (!s || !*s)
        return 0;
    long n = strtol(s, &end, 10);
    if (*end != '\0')
        return 0;
    *v = (int)n;
    return 1;
}

/* Splits the last integer off `rest` (trimmed in place); 0 if the last word is not one. */
static int pop_int(char *rest, int *v)
{
    size_t len = strlen(rest);
    while (len > 0 && (rest[len - 1] == ' ' || rest[len - 1] == '\t'))
        rest[--len] = '\0';
    char *word = rest + len;
    while (word > rest && word[-1] != ' ' && word[-1] != '\t')
        word--;
    if (!parse_int(word, v))
        return 0;
    *word = '\0';
    len = strlen(rest);
    while (len > 0 && (rest[len - 1] == ' ' || rest[len - 1] == '\t'))
        rest[--len] = '\0';
    return 1;
}

static int show(char *answer, int size)
{
    char keys[128] = "", items[MAX_ITEMS * 48] = "";
    size_t k = 0, n = 0;
    for (int i = 0; i < KEY_COUNT; i++)
        if (e.keys[i])
            k += (size_t)snprintf(keys + k, sizeof keys - k, "%s%d", k ? "," : "", i);
    for (int i = 0; i < e.item_count; i++)
        n += (size_t)snprintf(items + n, sizeof items - n, "%s%s:%d", n ? "," : "",
                              e.items[i].name, e.items[i].life);
    return reply(answer, size, 0,
        "state=%d return=%d level=%d difficulty=%d page=%d selection=%d pending=%d config=%d "
        "continueabort=%d x=%d y=%d room=%d life=%d pstate=%d facing=%d lift=%d over=%d,%d,%d "
        "keys=%s inventory=%s selected=%d enemy=%d rewind=%d rewindvalue=%d rewindmax=%d "
        "rewindremaining=%u rewindused=%d god=%d whitetee=%d disabledcutscenes=%d nohitfall=%d "
        "cutscene=%d cutscenespeed=%d countdown=%d dialog=%d yield=%d locked=%d save=%d "
        "savesize=%d loadedsize=%d language=%d time=%.3f frames=%d texture=%dx%d "
        "callbacks=%d,%d,%d path=%s",
        e.state, e.return_state, e.level, e.difficulty, e.menu_page, e.menu_selection,
        e.menu_pending, e.config_item, e.continue_abort_item, e.x, e.y, e.room, e.life, e.player_state, e.facing,
        e.on_lift, e.over_type, e.over_icon, e.over_id, k ? keys : "-", n ? items : "-",
        e.selected, e.enemy, e.rewind_enabled, e.rewind_value, e.rewind_max, e.rewind_remaining,
        e.rewind_used, e.god, e.white_tee, e.disabled_cutscenes, e.no_hit_after_fall,
        e.cutscene_id, e.cutscene_speed, e.cutscene_countdown, e.dialog_id, e.yield_sync,
        e.cine_locked, e.save_id, e.save_size, e.loaded_size, e.language, (double)e.time,
        e.frames, e.texture ? e.tex_w : 0, e.texture ? e.tex_h : 0, e.on_command != NULL,
        e.on_localize != NULL, e.on_cine_text != NULL, e.data_path[0] ? e.data_path : "-");
}

int StandInEngine(const char *line, char *answer, int size)
{
    char buf[1024], word[32] = "";
    int a, b, c, d, f, n = 0;
    snprintf(buf, sizeof buf, "%s", line ? line : "");
    sscanf(buf, "%31s %n", word, &n);
    char *rest = buf + n;
    char w[5][32];
    int argc = sscanf(rest, "%31s %31s %31s %31s %31s", w[0], w[1], w[2], w[3], w[4]);
    if (argc < 0)
        argc = 0;
#define INT_ARG(i, v) (argc > (i) && parse_int(w[i], &(v)))

    if (strcmp(word, "state") == 0 && INT_ARG(0, a) && a >= 0 && a < ST_COUNT)
    {
        set_state(a);
        return reply(answer, size, 0, "state=%d", e.state);
    }
    if (strcmp(word, "cmd") == 0 && INT_ARG(0, a) && INT_ARG(1, b))
    {
        if (!e.on_command)
            return reply(answer, size, 1, "error: no command callback");
        e.on_command(a, b);
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "text") == 0 && pop_int(rest, &d) && pop_int(rest, &c) && pop_int(rest, &b))
    {
        /* KEY is what is left, spaces included; it may be empty */
        if (!e.on_localize)
            return reply(answer, size, 1, "error: no localizer callback");
        char *text = e.on_localize(rest, b, c, d);
        int rc = reply(answer, size, 0, "%s", text ? text : "");
        free(text); /* allocated by the .NET marshaller */
        return rc;
    }
    if (strcmp(word, "cinetext") == 0 && INT_ARG(0, a) && INT_ARG(1, b) && INT_ARG(2, c) &&
        INT_ARG(3, d))
    {
        if (!e.on_cine_text)
            return reply(answer, size, 1, "error: no cine text callback");
        e.on_cine_text(a, b, c, d);
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "dialog") == 0 && INT_ARG(0, a))
    {
        e.dialog_id = a;
        set_state(ST_STORY_TEXTS);
        return reply(answer, size, 0, "state=%d dialog=%d", e.state, e.dialog_id);
    }
    if (strcmp(word, "cutscene") == 0 && INT_ARG(0, a))
    {
        e.cutscene_id = a;
        set_state(ST_CUTSCENE);
        e.cutscene_countdown = CUTSCENE_FRAMES;
        return reply(answer, size, 0, "state=%d cutscene=%d", e.state, e.cutscene_id);
    }
    if (strcmp(word, "player") == 0 && INT_ARG(0, a) && INT_ARG(1, b) && INT_ARG(2, c) &&
        (argc < 4 || INT_ARG(3, d)) && (argc < 5 || INT_ARG(4, f)))
    {
        e.x = a;
        e.y = b;
        e.room = c;
        if (argc >= 4)
            e.life = d;
        if (argc >= 5)
            e.player_state = f;
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "over") == 0 && INT_ARG(0, a) && INT_ARG(1, b) && INT_ARG(2, c))
    {
        e.over_type = a;
        e.over_icon = b;
        e.over_id = c;
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "give") == 0 && argc >= 1 && argc <= 2 && (argc < 2 || INT_ARG(1, b)))
    {
        if (e.item_count >= MAX_ITEMS)
            return reply(answer, size, 1, "error: inventory full");
        Item *item = &e.items[e.item_count];
        snprintf(item->name, sizeof item->name, "%s", w[0]);
        item->life = argc >= 2 ? b : 0;
        if (e.selected < 0)
            e.selected = e.item_count;
        e.item_count++;
        return reply(answer, size, 0, "ok pge=%d", ITEM_PGE_BASE + e.item_count - 1);
    }
    if (strcmp(word, "level") == 0 && INT_ARG(0, a))
    {
        change_level(a);
        return reply(answer, size, 0, "level=%d", e.level);
    }
    if (strcmp(word, "save") == 0 && argc == 0)
    {
        make_save();
        return reply(answer, size, 0, "ok save=%d", e.save_id);
    }
    if (strcmp(word, "enemy") == 0 && INT_ARG(0, a))
    {
        e.enemy = a != 0;
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "locked") == 0 && INT_ARG(0, a))
    {
        e.cine_locked = a != 0;
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "yield") == 0 && INT_ARG(0, a))
    {
        e.yield_sync = a;
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "reset") == 0 && argc == 0)
    {
        e = (Engine)ENGINE_AFTER_LOAD;
        return reply(answer, size, 0, "ok");
    }
    if (strcmp(word, "show") == 0 && argc == 0)
        return show(answer, size);
#undef INT_ARG
    return reply(answer, size, 1, "error: unknown or malformed line: %s", line ? line : "");
}
